namespace WindowsPartitionManager.Controls
{
	/// <summary>
	/// Implicit values 0 to 2; DynamicOrFinal is the default for unset fields.
	/// </summary>
	public enum ConfigurableChartPopupValueMode
	{
		DynamicOrFinal,
		DynamicOnly,
		FinalOnly,
		Nominal
	}
}
