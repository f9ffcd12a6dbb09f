using System;

public class AniTypeUtil
{
	public AniTypeUtil()
	{
	}

	/// <summary>
	/// ani type 을 문자열로...
	/// </summary>
	/// <param name="eType"></param>
	/// <returns></returns>
	public static string TypeToString(ION.Rule.AniType eType)
	{
		return eType.ToString();
	}

	/// <summary>
	/// 문자열을 ani type으로 변환한다...
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static ION.Rule.AniType StringToType(string str)
	{
		// Enum.Parse is case-sensitive here and throws on null or an unknown name.
		return (ION.Rule.AniType)Enum.Parse(typeof(ION.Rule.AniType), str);
	}
}
