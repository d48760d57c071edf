namespace Evmeria.IM.Interfaces
{
    public static class EvmeriaIMEnums
    {
        /// <summary>
        /// Numbered from 1, so a missing SystemId (0) is no valid type.
        /// </summary>
        public enum ClinicalSystemTypes
        {
            Emis = 1,
            Vision,
            Systemone,
            INPS,
            Misys28
        }
    }
}
