/*
 * Renders the Index view for the current user and, outside UAT, stores that user's auth token in a
 * cookie. In UAT, Index gets an empty UserSummaryModel and no cookie is set. Error renders its
 * view and carries AllowAnonymous.
 */
using System;
using System.Web;
using System.Web.Mvc;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Helpers;
using ContractManager.Contract.Models;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Utilities.Common;

namespace ContractManager.Api.Controllers
{
    public class HomeController : Controller
    {

        public HomeController()
        {
        }

        [ValidateInput(false)]
        public ActionResult Index()
        {

            UserSummaryModel model;
            if (AppConfig.EnvironmentIsUat)
            {
                model = new UserSummaryModel();
            }
            else
            {
                model = Context.Instance.CurrentUser;

                HttpCookie aCookie = new HttpCookie("_gh_sess");
                // AuthToken is read from Context.Instance.CurrentUser, so that user must be set.
                // The token text goes through TextHelper.EncryptDecrypt before being stored.
                aCookie.Value = TextHelper.EncryptDecrypt(model.AuthToken.ToString());
                // A missing config value falls back to "60" minutes, and a non-numeric value makes
                // Int32.Parse throw.
                aCookie.Expires = DateTime.UtcNow.AddMinutes(Int32.Parse(AppConfig.Get("Cookies.Expirition.Interwal") ?? "60"));
                Response.SetCookie(aCookie);
            }

            return View(model);
        }

        [ValidateInput(false)]
        [AllowAnonymous]
        public ActionResult Error()
        {
            return View();
        }


    }
}
