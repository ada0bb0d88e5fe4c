using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace ObraZo.Orca.Client.Infrastructure
{
    /// <summary>
    /// Base of every API client in Services. A request goes to BaseAPIUrl + "/api/" + GetApiUrl(), then
    /// "/" + a sub-path and "?" + a query when given. A failed call shows an error toast and gives
    /// the caller null (false for deletes), so callers only check the result.
    /// </summary>
    public abstract class BaseService
    {
        #region Fields

        private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

        private readonly HttpClient httpClient;
        private readonly NavigationManager navigationManager;
        private readonly WebAppSetting webAppSetting;
        private readonly IToastService toastService;

        #endregion

        #region Constructors

        protected BaseService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService toastService)
        {
            this.httpClient = client ?? throw new ArgumentNullException(nameof(client));
            this.navigationManager = navigationManager ?? throw new ArgumentNullException(nameof(navigationManager));
            this.webAppSetting = webAppSetting ?? throw new ArgumentNullException(nameof(webAppSetting));
            this.toastService = toastService ?? throw new ArgumentNullException(nameof(toastService));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The resource segment of the API this service talks to, e.g. "countries".
        /// </summary>
        protected abstract string GetApiUrl();

        #region Get

        protected async Task<T> GetAsync<T>(string subPath = "", string query = "")
        {
            var response = await SendAsync(HttpMethod.Get, BuildUrl(subPath, query), null, true);
            return response == null ? default : await ReadAsync<T>(response);
        }

        /// <summary>
        /// One page: pageNo and pageSize follow any other query; the body is the page's items and
        /// the "totalPages" header the page count.
        /// </summary>
        protected async Task<PaginatedResponse<T>> GetAsync<T>(Pagination pagination, string subPath = "", string query = "")
        {
            var pagingQuery = $"pageNo={pagination.PageNo}&pageSize={pagination.PageSize}";
            query = string.IsNullOrEmpty(query) ? pagingQuery : query + "&" + pagingQuery;

            var response = await SendAsync(HttpMethod.Get, BuildUrl(subPath, query), null, true);
            if (response == null)
            {
                return null;
            }

            return new PaginatedResponse<T>
            {
                Data = await ReadAsync<T>(response),
                TotalPages = response.Headers.TryGetValues("totalPages", out var values) && int.TryParse(values.FirstOrDefault(), out var totalPages) ? totalPages : 0
            };
        }

        protected async Task<T> GetByIdAsync<T>(Guid id, string subPath = "")
        {
            var response = await SendAsync(HttpMethod.Get, BuildUrl(JoinPath(id.ToString(), subPath)), null, true);
            return response == null ? default : await ReadAsync<T>(response);
        }

        #endregion

        #region Post, Put, Delete

        /// <summary>
        /// isAuthorize marks a call made for a signed-in user: a 401 answer then means the session
        /// is gone and the user is sent to the 401 page. Sign-in and sign-up calls pass false, so a
        /// 401 there only shows its message.
        /// </summary>
        protected async Task<TOut> PostAsync<TIn, TOut>(TIn model, string subPath = "", bool isAuthorize = true)
        {
            var response = await SendAsync(HttpMethod.Post, BuildUrl(subPath), JsonContent.Create(model, options: JsonOptions), isAuthorize);
            return response == null ? default : await ReadAsync<TOut>(response);
        }

        /// <summary>
        /// The model carries its own Id, so the request goes to the resource itself.
        /// </summary>
        protected async Task<TOut> PutAsync<TIn, TOut>(TIn model, bool isAuthorize = true)
        {
            var response = await SendAsync(HttpMethod.Put, BuildUrl(""), JsonContent.Create(model, options: JsonOptions), isAuthorize);
            return response == null ? default : await ReadAsync<TOut>(response);
        }

        protected async Task<bool> DeleteByIdAsync(Guid id, string subPath = "", bool isAuthorize = true)
        {
            var response = await SendAsync(HttpMethod.Delete, BuildUrl(JoinPath(id.ToString(), subPath)), null, isAuthorize);
            return response != null;
        }

        /// <summary>
        /// Posts to an action route with no body and reads its answer as T.
        /// </summary>
        protected async Task<T> PostActionAsync<T>(string url)
        {
            var response = await SendAsync(HttpMethod.Post, BuildUrl(url), null, true);
            return response == null ? default : await ReadAsync<T>(response);
        }

        /// <summary>
        /// Posts to an action route with parameters as its query string (e.g. "MobileNo=0912").
        /// Never returns null: a failed call gives Status false with the error shown. With
        /// showMessage the answer's own message is shown to the user as well.
        /// </summary>
        protected async Task<ResponseStatusDto> PostActionAsync(string url, string parameters = "", bool isAuthorize = true, bool showMessage = false)
        {
            var response = await SendAsync(HttpMethod.Post, BuildUrl(url, parameters), null, isAuthorize);
            if (response == null)
            {
                return new ResponseStatusDto { Status = false };
            }

            // An empty success answer means the action was done.
            var result = await ReadAsync<ResponseStatusDto>(response) ?? new ResponseStatusDto { Status = true };
            if (showMessage && !string.IsNullOrWhiteSpace(result.Message))
            {
                if (result.Status)
                    toastService.ShowSuccess(result.Message);
                else
                    toastService.ShowWarning(result.Message);
            }

            return result;
        }

        #endregion

        #region Helpers

        private string BuildUrl(string subPath, string query = "")
        {
            var url = webAppSetting.GeneralSettings.BaseAPIUrl + "/api/" + JoinPath(GetApiUrl(), subPath);
            return string.IsNullOrEmpty(query) ? url : url + "?" + query;
        }

        private static string JoinPath(string path, string subPath)
            => string.IsNullOrEmpty(subPath) ? path : path + "/" + subPath;

        /// <summary>
        /// Returns the response when it succeeded; otherwise tells the user and returns null.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, HttpContent content, bool isAuthorize)
        {
            HttpResponseMessage response;
            try
            {
                using var request = new HttpRequestMessage(method, url) { Content = content };
                response = await httpClient.SendAsync(request);
            }
            catch (HttpRequestException ex)
            {
                ShowError(SystemMessages.Message9010, $"{method} {url}: {ex.Message}");
                return null;
            }

            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            await ShowErrorAsync(response, method, url);
            if (response.StatusCode == HttpStatusCode.Unauthorized && isAuthorize)
            {
                navigationManager.NavigateTo("/error/401");
            }

            return null;
        }

        private async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            var body = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrWhiteSpace(body))
            {
                return default;
            }

            try
            {
                return JsonSerializer.Deserialize<T>(body, JsonOptions);
            }
            catch (JsonException ex)
            {
                ShowError(SystemMessages.Message9015, $"{response.RequestMessage?.RequestUri}: {ex.Message}");
                return default;
            }
        }

        /// <summary>
        /// CustomErrorMessage shows the API's own text (a plain-text body) instead of the standard
        /// message for the status.
        /// </summary>
        private async Task ShowErrorAsync(HttpResponseMessage response, HttpMethod method, string url)
        {
            var message = response.StatusCode switch
            {
                HttpStatusCode.Unauthorized => SystemMessages.Message9011,
                HttpStatusCode.Forbidden => SystemMessages.Message9012,
                HttpStatusCode.NotFound => SystemMessages.Message9013,
                HttpStatusCode.BadRequest => SystemMessages.Message9014,
                _ => SystemMessages.Message9015
            };

            if (webAppSetting.GeneralSettings.CustomErrorMessage && response.Content.Headers.ContentType?.MediaType == "text/plain")
            {
                var serverMessage = await response.Content.ReadAsStringAsync();
                if (!string.IsNullOrWhiteSpace(serverMessage))
                {
                    message = serverMessage;
                }
            }

            ShowError(message, $"{(int)response.StatusCode} {method} {url}");
        }

        /// <summary>
        /// DeveloperErrorMessage adds the technical detail under the message.
        /// </summary>
        private void ShowError(string message, string detail)
        {
            if (webAppSetting.GeneralSettings.DeveloperErrorMessage)
            {
                message += Environment.NewLine + detail;
            }

            toastService.ShowError(message);
        }

        #endregion

        #endregion
    }
}
