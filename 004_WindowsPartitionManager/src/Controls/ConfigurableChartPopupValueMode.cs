namespace WindowsPartitionManager.Controls
{
	/// <summary>
	/// Implicit values 0 to 3; DynamicOrFinal is the default for unset fields.
	/// </summary>
	public enum ConfigurableChartPopupValueMode
	{
		DynamicOrFinal,
		DynamicOnly,
		FinalOnly,
		Nominal
	}
}
