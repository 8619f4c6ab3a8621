/// <summary>
/// Maps a letter ID to its name string.
/// </summary>
public class LetterNameConfigData
{
	public int nLetterId;
	public string strLetterName;
}
