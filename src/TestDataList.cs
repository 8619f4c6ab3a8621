/// <summary>
/// Holds a list property data whose elements JSONReader builds as TestData, because TypeForName
/// maps "data" to that type; getJson serializes it back.
/// </summary>
class TestDataList : IBaseDataObject
{
    public TestDataList()
    {

    }

    public System.Collections.ArrayList data { get; set; }

    public override System.Type TypeForName(string name)
    {
        if (name.Equals("data"))
        {
            return typeof(TestData);
        }
        return null;
    }

    public string getJson()
    {

        return new JSONReader().CreateJSONFromObject("", this);
    }
}
