/*
 * Describes a form to the platform's form system with a fixed name, unique key and document type
 * key, and points it at the form builder script and its JavaScript variable name.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.FormProviders;

public class CreateFormFormProvider : IForm
{
    public string Assembly { get => "Ellano.Platform.FormProviders.CreateFormFormProvider,Ellano.Platform.FormProviders"; }
    public string FormName { get => "Create Form Test"; }
    public UniqueKey UniqueKey { get => Forms.Resources.Forms.CreateForm; }
    public string DocTypeUniqueKey { get => "Galmelio.Platform.Contacts.Entities.ContactEntity"; }

    public string DefaultJsUrl => "platform/forms/components/formbuilder/formbuilder.js";
    public string FormJsVariableName => "Ellano.Platform.Forms.Components.FormBuilder";

    /// <summary>
    /// Each read calls _GetSections, which returns a new empty list, so this form declares no
    /// sections and items added to a returned list are lost on the next read.
    /// </summary>
    public List<Section> Sections => _GetSections();

    private static List<Section> _GetSections()
    {
        var sections = new List<Section>();

        return sections;
    }
}
