namespace ION.Rule
{
    /// <summary>
    /// Ability factors, named by the NAME attribute of the ability tables and read with Enum.Parse,
    /// so the member names are the contract. FT_C* are an avatar's base values (avatar ability
    /// table), FT_K* the values an equipment item adds (equipment ability table), and the *M
    /// factors the modifiers a mastery grants (mastery ability table).
    /// </summary>
    public enum FACTOR_TYPE
    {
        FT_UNKNOWN = 0,

        // Avatar
        FT_CAP,
        FT_CMP,
        FT_CDP,
        FT_CH,
        FT_CAR,
        FT_CER,
        FT_CCR,
        FT_COS,
        FT_CDS,
        FT_CAS,
        FT_CAD,
        FT_LRP,
        FT_CP,
        FT_CPF,
        FT_CCC,
        FT_CCD,

        // Equipment
        FT_KAP,
        FT_KMP,
        FT_KDP,
        FT_KH,
        FT_KAR,
        FT_KER,
        FT_KCR,
        FT_KIR,
        FT_KFR,
        FT_KMR,
        FT_KB,
        FT_KSD,
        FT_KOS,
        FT_KDS,
        FT_KAS,
        FT_KLP,
        FT_KP,
        FT_KPF,
        FT_KCC,
        FT_KCD,

        // Mastery
        FT_APM,
        FT_MPM,
        FT_DPM,
        FT_HM,
        FT_ARM,
        FT_ERM,
        FT_CRM,
        FT_BSM,
        FT_IRM,
        FT_FRM,
        FT_MRM,
        FT_BM,
        FT_SDM,
        FT_OSM,
        FT_ASM,
        FT_CSM,
        FT_XPM,
        FT_GPM,
    }
}
