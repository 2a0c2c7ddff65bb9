/*
 * Two Web API filters that set up a per-request user context and decide whether a request may
 * proceed. ContractMangerAuth, as the authorization filter, clears Context.Instance and then tries
 * in turn: a login action in UAT, a user-name header, and a token (the x-access-token header in
 * UAT, otherwise a decrypted cookie). Only after that does it apply the write and admin rules.
 * When sign-in fails it writes a login redirect or an HTML not-authorised page into the action
 * context, and HandleUnauthorizedRequest keeps that response. WebApiAuth reads the
 * Context.Instance left by that step, since Web API runs authorization filters before action
 * filters. It rejects requests that have no context and, outside UAT, reissues the session cookie.
 */
using ContractManager.Entities.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace ContractManager.Api.Common
{
    /// <summary>
    /// Authentication and Redirect Page
    /// </summary>
    public class ContractMangerAuth : System.Web.Http.AuthorizeAttribute
    {
        /// <summary>
        /// Returns the value of the cookie, if any
        /// </summary>
        /// <param name="actionContext"></param>
        /// <returns></returns>
        private string GetToken(HttpActionContext actionContext)
        {
            // In UAT the token comes only from the x-access-token header, and the cookie path
            // below is never reached.
            if (AppConfig.EnvironmentIsUat)
            {
                //Get Access token from http headers in uat
                string token = null;
                // The header name is matched case-insensitively through ToLower, and tokenList is
                // null when the header is absent.
                var tokenList = actionContext.Request.Headers.Any(h => h.Key.ToLower().Equals("x-access-token")) ? actionContext.Request.Headers.GetValues("x-access-token") : null;
                // Only the first header value counts; an empty first value leaves the token null.
                if (tokenList != null && string.IsNullOrEmpty(tokenList.FirstOrDefault()) == false)
                {
                    token = tokenList.FirstOrDefault();
                }
                return token;
            }

            //Get Auth Cookies on Prod
            var TokenCookie = actionContext.Request.Headers.GetCookies("_gh_sess").FirstOrDefault()?["_gh_sess"].Value;

            // A missing cookie gives a null token, which IsAuthorized answers with a redirect to
            // the login URL.
            if (TokenCookie == null)
                return null;// This will be return as current user is null
            // This is the same helper that WebApiAuth applies when writing this cookie; the result
            // signs someone in only if SetContext can parse it as a Guid.
            return ContractManager.Utilities.Helpers.TextHelper.EncryptDecrypt(TokenCookie);
        }
        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            // This reset keeps a context from an earlier request from being reused, because every
            // later check reads Context.Instance.
            Context.Instance = null;
            // This is a substring match, so any action whose name contains LOGIN, such as
            // UserLogin, passes in UAT with no further check.
            if (actionContext.ActionDescriptor.ActionName.ToUpper().Contains("LOGIN") && AppConfig.EnvironmentIsUat)
            {
                Context.SetContext(null, true);
                return true;
            }

            string ResourceName = "Users".ToUpper();
            // The headers are checked in the order smuser, sm_user, remoteuser, and the first one
            // present wins even when its value is empty, in which case the block below is skipped.
            string _SMUserName = actionContext.Request.Headers.Any(h => h.Key.ToLower().Equals("smuser")) ? actionContext.Request.Headers.GetValues("smuser").FirstOrDefault() : 
                actionContext.Request.Headers.Any(h => h.Key.ToLower().Equals("sm_user")) ? actionContext.Request.Headers.GetValues("SM_USER").FirstOrDefault() :
                actionContext.Request.Headers.Any(h => h.Key.ToLower().Equals("remoteuser")) ? actionContext.Request.Headers.GetValues("remoteuser").FirstOrDefault() : null;
            if (!string.IsNullOrEmpty(_SMUserName))
            {
                try
                {
                    Context.SetContextByUserId(_SMUserName);
                    // A null context after the lookup means the user id is not known.
                    if (Context.Instance == null)
                    {
                        // The not-authorised page is answered with 404 and HTML rather than 401;
                        // the token path below still runs because Context.Instance is still null.
                        actionContext.Response = new HttpResponseMessage(HttpStatusCode.NotFound);
                        var strm = "<!DOCTYPE html><html><head><title>Unautrized</title></head><body>";
                        strm += "<h2 style='text-align:center;color: red'>You are not authorized to use this application. Please contact the system administrator if you need to access this application</h2></body></html>";
                        actionContext.Response.Content = new StringContent(strm, System.Text.Encoding.UTF8, "text/html");
                    }
                }
                catch (RuleViolation)
                {
                    // A RuleViolation thrown by the lookup gets the same page as an unknown user.
                    actionContext.Response = new HttpResponseMessage(HttpStatusCode.NotFound);
                    var strm = "<!DOCTYPE html><html><head><title>Unautrized</title></head><body>";
                    strm += "<h2 style='text-align:center;color: red'>You are not authorized to use this application. Please contact the system administrator if you need to access this application</h2></body></html>";
                    actionContext.Response.Content = new StringContent(strm, System.Text.Encoding.UTF8, "text/html");
                }
            }
            if (Context.Instance == null)
            {
                // Try to get cookie and sign-in with it, otherwise redirect to login page
                var token = GetToken(actionContext);

                // A null or empty token redirects with 302 to the configured login URL. SetContext
                // still runs: it returns at once for null, and an empty string fails Guid parsing.
                if (string.IsNullOrEmpty(token))
                {
                    var url = AppConfig.Get("SiteMinder.LoginUrl");
                    var response = actionContext.Request.CreateResponse(HttpStatusCode.Found);
                    // new Uri needs the configured value to be an absolute URL.
                    response.Headers.Location = new Uri(url);
                    actionContext.Response = response;
                }
                SetContext(token);
            }

            // The login redirect above stands; the not-authorised page is for a token that signs
            // no one in.
            if (Context.Instance == null && actionContext.Response == null)
            {
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.NotFound);
                var strm = "<!DOCTYPE html><html><head><title>Unauthorized</title></head><body>";
                strm += "<h2 style='text-align:center;color: red'>You are not authorized to use this application. Please contact the system administrator if you need to access this application</h2></body></html>";
                actionContext.Response.Content = new StringContent(strm, System.Text.Encoding.UTF8, "text/html");
            }


            // Any non-GET request from a user type without write permission is refused, except for
            // actions whose name contains RESETPASSWORD.
            if (Context.Instance != null && actionContext.Request.Method != HttpMethod.Get && !Context.Instance.CurrentUser.UserType.HasWritePermission && !actionContext.ActionDescriptor.ActionName.ToUpper().Contains("RESETPASSWORD"))
            {               
                return false;
            }

            // ResourceName.Contains is a substring test: controller Users or User gives a match
            // with USERS, while UserRoles does not. A POST to a matching controller needs a user
            // type named admin, compared case-insensitively.
            if (Context.Instance != null && ((actionContext.Request.Method == HttpMethod.Post) && ResourceName.Contains(actionContext.ControllerContext.ControllerDescriptor.ControllerName.ToUpper()))
            && !Context.Instance.CurrentUser.UserType.Name.ToLower().Equals("admin"))
            {              
                return false;
            }
            // A request is authorized only when some path above produced a context.
            return Context.Instance != null;
        }

        /// <summary>
        /// Keeps the login redirect or not-authorised page that IsAuthorized set; otherwise answers 401.
        /// </summary>
        protected override void HandleUnauthorizedRequest(HttpActionContext actionContext)
        {
            // Base handling (401) runs only when IsAuthorized left no redirect or page.
            if (actionContext.Response == null)
            {
                base.HandleUnauthorizedRequest(actionContext);
            }
        }

        /// <summary>
        /// Sets the Current Context.
        /// </summary>
        /// <param name="token">Valid cookie token.</param>
        private static void SetContext(string token)
        {
            if (token == null) return;

            Guid id;
            // Only a Guid token is accepted. It is normalised through ToString to the lowercase
            // hyphenated form before it is passed to Context.SetContext.
            if (Guid.TryParse(token, out id))
                Context.SetContext(id.ToString(), false);
        }

    }


    /// <summary>
    /// This filter wraps each action: it refuses requests that have no user context and refreshes
    /// the session cookie on the response.
    /// </summary>
    public class WebApiAuth : System.Web.Http.Filters.ActionFilterAttribute, System.Web.Http.Filters.IActionFilter
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // This mirrors the authorization filter's LOGIN rule, so that UAT login actions get
            // past the null-context check below.
            if (actionContext.ActionDescriptor.ActionName.ToUpper().Contains("LOGIN") && AppConfig.EnvironmentIsUat)
            {
                Context.SetContext(null, true);
            }


            if (Context.Instance == null)
            {
                SetNotAuthorizedResponse(actionContext);
            }
        }

        async Task<HttpResponseMessage> System.Web.Http.Filters.IActionFilter.ExecuteActionFilterAsync(HttpActionContext actionContext, System.Threading.CancellationToken cancellationToken, Func<Task<HttpResponseMessage>> continuation)
        {
            // The explicit interface method replaces the base pipeline, so the check runs here.
            OnActionExecuting(actionContext);
            // A response set by the check ends the request here; continuation is never called, so
            // the action does not run.
            if (actionContext.Response != null)
            {
                return actionContext.Response;
            }
            HttpResponseMessage response = await continuation();

            // Outside UAT every successful response reissues the cookie with a fresh expiry. The
            // expiry is the configured number of minutes, or 60 when the setting is absent, and
            // int.Parse throws on a non-numeric value.
            if (Context.Instance != null && !AppConfig.EnvironmentIsUat)
            {
                response.Headers.AddCookies(new List<CookieHeaderValue>
                {
                    new CookieHeaderValue("_gh_sess", ContractManager.Utilities.Helpers.TextHelper.EncryptDecrypt(Context.Instance.CurrentUser.AuthToken.ToString()) ) { Expires = DateTime.UtcNow.AddMinutes(int.Parse(AppConfig.Get("Cookies.Expirition.Interwal") ?? "60"))}
                });
            }

            return response;
        }

        protected void SetNotAuthorizedResponse(HttpActionContext actionContext)
        {
            // This is the same 404 HTML page that the authorization filter returns.
            actionContext.Response = new HttpResponseMessage(HttpStatusCode.NotFound);
            var strm = "<!DOCTYPE html><html><head><title>Unauthorized</title></head><body>";
            strm += "<h2 style='text-align:center;color: red'>You are not authorized to use this application. Please contact the system administrator if you need to access this application</h2></body></html>";
            actionContext.Response.Content = new StringContent(strm, System.Text.Encoding.UTF8, "text/html");
        }
    }
}
