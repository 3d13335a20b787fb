/*
 * Describes the form validation form to the platform's form system with a fixed name and unique
 * key, pointing it at a validation script in the form builder component folder and its JavaScript
 * variable name.
 */
using System.Collections.Generic;
using Ellano.Core;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.FormProviders;

public class CreateFormValidationFormProvider : IForm
{
    public string Assembly { get => "Ellano.Platform.FormProviders.CreateFormValidationFormProvider,Ellano.Platform.FormProviders"; }
    public string FormName { get => "Create FormValidation"; }
    public UniqueKey UniqueKey { get => Forms.Resources.Forms.CreateFormValidation; }
    public string DocTypeUniqueKey { get => ""; }

    public string DefaultJsUrl => "platform/forms/components/formbuilder/formvalidation.js";
    public string FormJsVariableName => "Ellano.Platform.Forms.Components.FormValidation";

    /// <summary>
    /// Each read builds a fresh empty list through _GetSections, so no sections are declared and
    /// changes to a returned list are not kept.
    /// </summary>
    public List<Section> Sections => _GetSections();

    private static List<Section> _GetSections()
    {
        var sections = new List<Section>();

        return sections;
    }
}
