/// <summary>
/// Data object for JSONReader whose TypeForName returns null, so nested values use their property
/// types; getJson serializes its properties through CreateJSONFromObject.
/// </summary>
public class TestData : IBaseDataObject
{
    public TestData() {

    }

    public string nickname { get; set; }
    public int score { get; set; }
    public int rank { get; set; }
    public string udid { get; set; }
    public int avatar { get; set; }
    public override System.Type TypeForName(string name)
    {
        return null;
    }

    public string getJson()
    {
        return new JSONReader().CreateJSONFromObject("", this);
    }
}
