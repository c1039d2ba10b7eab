// Stand-in for IIS Windows authentication, which Mono does not have. A caller who sends HTTP Basic
// credentials is checked against the users in Web.config (authentication/forms/credentials) and
// gets as roles the appSettings keys whose comma-separated value names the user. A caller without
// credentials stays anonymous; wrong credentials get 401.
using System;
using System.Configuration;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Security;

namespace Stubs
{
    public class BasicAuthenticationModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) => Authenticate(((HttpApplication)sender).Context);
        }

        public void Dispose() { }

        private static void Authenticate(HttpContext context)
        {
            string strHeader = context.Request.Headers["Authorization"];
            if (strHeader == null || !strHeader.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return;

            string[] astrUser = Encoding.UTF8.GetString(Convert.FromBase64String(strHeader.Substring(6).Trim())).Split(new[] { ':' }, 2);
#pragma warning disable 618 // FormsAuthentication.Authenticate is the one reader of the credentials section.
            if (astrUser.Length == 2 && FormsAuthentication.Authenticate(astrUser[0], astrUser[1]))
#pragma warning restore 618
            {
                string[] astrRoles = ConfigurationManager.AppSettings.AllKeys
                    .Where(k => ConfigurationManager.AppSettings[k].Split(',').Select(u => u.Trim()).Contains(astrUser[0]))
                    .ToArray();
                context.User = new GenericPrincipal(new GenericIdentity(astrUser[0], "Basic"), astrRoles);
                return;
            }

            context.Response.StatusCode = 401;
            context.Response.AddHeader("WWW-Authenticate", "Basic");
            context.ApplicationInstance.CompleteRequest();
        }
    }
}
