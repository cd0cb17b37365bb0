namespace Google2u
{
	/// <summary>
	/// A row of G2ULamperText: the same language columns as a G2UDeathMessagesRow.
	/// </summary>
	[System.Serializable]
	public class G2ULamperTextRow : G2UDeathMessagesRow
	{
		public G2ULamperTextRow(string __GOOGLEFU_ID, string __EN, string __ZH, string __FR, string __JA, string __DE, string __IT, string __ES)
			: base(__GOOGLEFU_ID, __EN, __ZH, __FR, __JA, __DE, __IT, __ES)
		{
		}
	}
}
