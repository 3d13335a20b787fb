/*
 * Bundles the inputs for a form action: form id, the dynamic request object, doc parameters,
 * default primary key, id value, installed app id and a create-form flag.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace Ellano.Platform.Forms.Providers
{
 public class FormActionProviderObject
    {

     public long FormId { get; set; }
     public ExpandoObject RequestObject { get; set; } 
     public List<Platform.Forms.Requests.DocParameter> DocParametersList { get; set; }
     public long DefaultPKValue { get; set; }
  public object IdValue { get; set; }
  public long InstalledAppId { get; set; }
  public bool IsCreateForm { get; set; }
}
}
