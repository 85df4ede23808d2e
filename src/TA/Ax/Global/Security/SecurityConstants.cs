namespace TA.Ax.Global.Security
{
    public static class SecurityConstants
    {
        /// <summary>"1" when the control runs inside the master application, which places its panels itself.</summary>
        public const string CC_MASTERAPP = "0";
    }
}
