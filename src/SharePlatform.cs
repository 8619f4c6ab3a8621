/// <summary>
/// SharePlatform_None is 0, and the three other members take 1 to 3.
/// </summary>
public enum SharePlatform
{
	SharePlatform_None,
	SharePlatform_QQ,
	SharePlatform_WeChat,
	SharePlatform_WeiBo
}
