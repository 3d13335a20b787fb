namespace Ellano.Platform.Series.Localization
{
    public static class Series
    {
        public static string SeriesStatusChangedSuccess = "EllanoCrm_SeriesStatusChangedSuccess";
        public static string Success = "EllanoCrm_Success";
        public static string Error = "EllanoCrm_Error";
        public static string SeriesFormatSuccess = "EllanoCrm_SeriesFormatSuccess";
        public static string SeriesFormatError = "EllanoCrm_SeriesFormatError";
    }
}
