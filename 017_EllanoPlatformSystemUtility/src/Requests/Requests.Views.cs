using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ellano.Data.Orm;
using Ellano.Core;
using Ellano.Core.Orm;
using Ellano.Core.Entities;
using Ellano.Core.Types;
using Ellano.Core.Lookup;

using Ellano.Platform.Exceptions;
using Ellano.Platform.Logging;
using Ellano.Platform.Messaging;
using Ellano.Platform.Auth;
using Ellano.Platform.Lookup;
using Ellano.Platform.Resources;
using Ellano.Platform.Contacts;
using Ellano.Platform.Data;
using Ellano.Platform.Infos;
using Ellano.Platform.Requests;
using Ellano.Platform.Security.Encryption;
using Ellano.Platform.Security.Authorization;
using Ellano.Platform.Managers;
using Ellano.Platform.Data.Extensions;


namespace Ellano.Platform.SystemUtility.Requests
{
}
