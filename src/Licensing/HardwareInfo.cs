namespace Hardware
{
    internal static class HardwareInfo
    {
        /// <summary>The machine key the licence is bound to, built from the chosen identifiers.</summary>
        internal static string GetHardwareId(bool useBoard, bool useSecondId, bool useCpu, bool useFourthId, bool useSystem, bool useBios)
        {
            return Licensing.ActivationLicenseProvider.BuildKey(useBoard, useSecondId, useCpu, useFourthId, useSystem, useBios);
        }
    }
}
