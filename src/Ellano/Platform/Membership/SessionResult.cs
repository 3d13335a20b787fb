/*
 * Result shapes for a login or session attempt. Each SessionResult factory fills only the fields
 * that fit its status: Sessions for Exceeded and CurrentSession for Success. ActiveUser groups
 * ActiveSession entries under one Ellanoid.
 */
using System;
using System.Collections.Generic;
using Ellano.Security.Principal;

namespace Ellano.Platform.Membership
{
    public class SessionResult
    {
        public SessionStatus Status { get; set; }
        public List<ActiveSession> Sessions { get; set; }
        public AppIdentity CurrentSession { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Fail leaves Sessions and CurrentSession null, so Message is the only detail a caller
        /// gets.
        /// </summary>
        public static SessionResult Fail(string message)
        {
            return new SessionResult { Status = SessionStatus.Fail, Message = message};
        }

        public static SessionResult Success(AppIdentity Identity)
        {
            return new SessionResult { Status = SessionStatus.Success, CurrentSession = Identity, Message = "Login Success" };
        }

        /// <summary>
        /// Returns the given session list as is, with a fixed device-limit message.
        /// </summary>
        public static SessionResult Exceed(List<ActiveSession> sessions)
        {
            return new SessionResult { Status = SessionStatus.Exceeded, Sessions = sessions,Message = "Device Limit Exceeded: Maximum device count reached. Please remove a device or contact support." };
        }
    }

    public class ActiveUser{
        public string Ellanoid { get; set; }
        public List<ActiveSession> Sessions { get; set; }
    }
    
    public class ActiveSession{
        public string Ellanoid { get; set; }
        public string SessionId { get; set; }
        public bool IsMobileApp { get; set; }

        public bool IsInternal { get; set; }

        public long TenantId { get; set; }
        public string DeviceName { get; set; }

        public DateTime StartDate { get; set; }
    }
}
