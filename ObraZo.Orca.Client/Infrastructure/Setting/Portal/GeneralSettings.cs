/*
 * Holds site-wide client options. They include the API base URL, paging, error display, toast
 * timing and file-size warnings. Also covered are icon paths, default location and language ids,
 * logger switches, login flags, and the shared page and comment-field options.
 */
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.Extensions.Logging;
using System;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class GeneralSettings
    {
        #region Properties

        /// <summary>
        /// WebApiLogger reads this once when it is constructed, and the log route is appended to it
        /// directly.
        /// </summary>
        public string BaseAPIUrl { get; set; }
        public int DefaultPageSize { get; set; }
        public bool CustomErrorMessage { get; set; }
        public bool DeveloperErrorMessage { get; set; }
        public byte ToastShowTime { get; set; }
        public int FileSizeLimitWarning { get; set; }
        public FileSizeUnitEnum FileSizeUnit { get; set; }
        public string IconPath { get; set; }
        public string SmallIconPath { get; set; }
        public Guid DefaultCountryId { get; set; }
        public Guid DefaulProvinceId { get; set; }
        public Guid DefaultLanguageId { get; set; }
        public string DefaultImageUrl { get; set; }

        /// <summary>
        /// WebApiLogger.IsEnabled reads both values on every call, so a change takes effect for the
        /// next entry.
        /// </summary>
        public bool LoggerEnable { get; set; }
        public LogLevel LoggerLogLevel { get; set; }

        #region Login

        public bool EnableSignUp { get; set; }
        public bool EnableForgetPassword { get; set; }

        #endregion

        public bool InputSafeTextDblClickClear { get; set; }

        public int SecurityCodeSlideExpirationTimeOut { get; set; }

        public string TwitterUserName { get; set; }
     

        public bool WorkOrderEnabledForProfile { get; set; }

        /// <summary>
        /// Site-wide defaults, apart from the per-section options in ContentPartsSettings.
        /// </summary>
        public DetailViewPageOptions PageOptions { get; set; }
        public RequieredCommentFields CommentFields { get; set; }

        #endregion
    }
}
