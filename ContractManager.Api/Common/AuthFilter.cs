/*
 * Runs before each MVC action and either sets up the request's user context or sets a redirect in
 * place of the action. In the UAT environment it uses the action name or an x-access-token header
 * and calls Context.SetContext. Elsewhere it gets a user id from one of three headers, or else a
 * token from the _gh_sess cookie. It sets filterContext.Result to a redirect when no context
 * results. Once Result is set the action does not run and the redirect is returned instead.
 */
using System.Web;
using System.Web.Mvc;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;
using RuleViolation = ContractManager.Utilities.Exceptions.RuleViolation;

namespace ContractManager.Api.Common
{
    /// <summary>
    /// Only OnActionExecuting is overridden, so all the work happens before the filtered action
    /// runs and nothing happens after it.
    /// </summary>
    public class AuthFilter : ActionFilterAttribute, System.Web.Http.Filters.IFilter
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (AppConfig.EnvironmentIsUat)
            {
                // Matches any action name containing LOGIN in any case, such as UserLogin, then
                // sets a context from a null token with the flag true and returns without a
                // result, so the action runs.
                if (filterContext.ActionDescriptor.ActionName.ToUpper().Contains("LOGIN") && AppConfig.EnvironmentIsUat)
                {
                    Context.SetContext(null, true);
                    return;
                }

                if (AppConfig.EnvironmentIsUat)
                {
                    // A non-empty header is passed to Context.SetContext; with no header, nothing
                    // is set here and the action still runs.
                    var token = filterContext.HttpContext.Request.Headers["x-access-token"];
                    if (!string.IsNullOrEmpty(token))
                    {
                        Context.SetContext(token, false);
                        return;
                    }
                }                 
            }
            
            else
            {
            // Actions named error pass straight through, because every failure path below
            // redirects to Home/Error and would otherwise run this filter again on that request.
            if (filterContext.ActionDescriptor.ActionName.ToLower().Equals("error")) return;

                var loginUrl = AppConfig.Get("SiteMinder.LoginUrl");

                // Cleared first so the Context.Instance null checks below reflect only what this
                // request sets.
                Context.Instance = null;

                // Headers are tried in order SMUSER, SM_user, remoteuser, and the first non-empty
                // one wins: if SMUSER is empty and SM_user holds abc, remoteuser is never read.
                var samUser = filterContext.HttpContext.Request.Headers["SMUSER"];

                if (string.IsNullOrEmpty(samUser))
                {
                    samUser = filterContext.HttpContext.Request.Headers["SM_user"];
                }

                if (string.IsNullOrEmpty(samUser))
                {
                    samUser = filterContext.HttpContext.Request.Headers["remoteuser"];
                }

                if (!string.IsNullOrEmpty(samUser))
                {
                    try
                    {
                        // A user id that yields no context and a RuleViolation from the lookup
                        // both send the request to Home/Error.
                        Context.SetContextByUserId(samUser);
                        if (Context.Instance == null)
                        {                            
                            filterContext.Result =
                                new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary
                                {
                                    {"controller", "Home"},
                                    {"action", "Error"}
                                });
                        }
                    }

                    catch (ContractManager.Utilities.Exceptions.RuleViolation)
                    {
                        filterContext.Result =
                                new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary
                                {
                                    {"controller", "Home"},
                                    {"action", "Error"}
                                });

                    }
                }
                else
                {
                    string token = null;
                    if (filterContext.HttpContext.Request.Cookies["_gh_sess"] != null)
                    {
                        HttpCookie sessionCookie = filterContext.HttpContext.Request.Cookies["_gh_sess"];

                        // The cookie value goes through TextHelper.EncryptDecrypt and the result
                        // is used as the session token.
                        token = TextHelper.EncryptDecrypt(sessionCookie.Value);
                    }
                    else
                    {
                        // With no cookie the result is the configured login URL, and token stays
                        // null, so the block below is skipped.
                        filterContext.Result = new RedirectResult(loginUrl);
                    }
                    
                    if (token != null)
                    {
                        try
                        {
                            Context.SetContext(token, false);
                            if (Context.Instance == null)
                            {
                                filterContext.Result =
                                    new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary
                                    {
                                        {"controller", "Home"},
                                        {"action", "Error"}
                                    });
                            }
                        }
                        catch (ContractManager.Utilities.Exceptions.RuleViolation)
                        {
                            filterContext.Result =
                                new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary
                                {
                                    {"controller", "Home"},
                                    {"action", "Error"}
                                });
                        }
                    }
                    // Without a cookie the login redirect above stands.
                    if (Context.Instance == null && filterContext.Result == null)
                    {
                        // Reached only when the cookie was present but EncryptDecrypt returned
                        // null, since every other path has already set a result or a context; that
                        // request goes to Home/Error.
                        filterContext.Result =
                            new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary
                            {
                                {"controller", "Home"},
                                {"action", "Error"}
                            });
                    }
                }

            }
        }
    }
}
