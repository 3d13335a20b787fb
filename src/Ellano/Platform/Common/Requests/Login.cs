/*
 * Holds login credentials. It is not a BaseRequest, and Password has a private setter, so only the
 * constructor sets it.
 */
using System;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class Login
    {
        public Login(string UserName, string Password, string EllanoId)
        {
            this.Password = Password;
            this.UserName = UserName;
            this.EllanoId = EllanoId;
        }
        /// <summary>
        /// RememberMe is not a constructor argument and stays false until set.
        /// </summary>
        public bool RememberMe { get; set; }
        public string UserName { get; set; }
        public string Password { get; private set; }
        public string EllanoId { get; set; }
    }
}
