using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ellano.Core;

using Ellano.Platform.Data;
using Ellano.Platform.Requests;
using Ellano.Platform.Managers;


namespace Ellano.Platform.SystemUtility.Requests
{
}
