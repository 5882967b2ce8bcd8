namespace JalneTo.Logic.Models.Common
{
    /// <summary>
    /// A state offered in the billing address picker: its name and its postal abbreviation.
    /// </summary>
    public class StateModel
    {
        public string Name { get; set; }
        public string Abbreviations { get; set; }
    }
}
