namespace MelsaRia.X9SQL.Query
{
	/// <summary>
	/// Which files a query reads; All is every file.
	/// </summary>
	enum EFileType
	{
		All = 0,
	}
}
