namespace MelsaRia.Licensing
{
    /// <summary>
    /// The engine's answer on a product's license; any value but Available comes with its text.
    /// </summary>
    public enum LicAvailability
    {
        Available = 0,
    }
}
