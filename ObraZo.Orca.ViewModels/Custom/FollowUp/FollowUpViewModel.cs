namespace ObraZo.Orca.ViewModels.Custom.FollowUp
{
    /// <summary>
    /// What a visitor gives to follow a request: its follow-up code, the mobile number it was
    /// sent with, and the captcha answer.
    /// </summary>
    public class FollowUpViewModel
    {
        #region Properties

        public int FollowUpCode { get; set; }

        public string MobileNo { get; set; }

        public string CaptchaResponse { get; set; }

        #endregion
    }
}
