/*
 * Plain data carriers: LoginView holds a site, user name, password and version, and
 * PrinterServiceDTO pairs an id and a name with a processor key.
 */
namespace Daltedor.SecurityToken.Helpers
{
    #region Classes

    public class LoginView
    {
        public string Site { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Version { get; set; }
    }

    public class PrinterServiceDTO
    {
        public long Id { get; set; }
        public string ProcessKey { get; set; }
        public string Name { get; set; }
    }

    #endregion
}
