/*
 * Walks each class the reflection helper reports for IManager, checks every public method for
 * select or action attributes, and forms one name per attribute from the type's assembly-qualified
 * name and the attribute's ApiName. A repeated name aborts the run with an exception; otherwise
 * the names are discarded and a "Refreshed" success response is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ellano.Core.Helpers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using static Ellano.Platform.DataSources.Resources.DataLists;

namespace Ellano.Platform.Forms.Managers
{
    public class Refresh
    {
        private ReflectionHelper _reflectionHelper;

        public ActionResponse RefreshDataApis()
        {
            var types = _reflectionHelper.FindClassesOfType<IManager>(true);
            List<string> names = new List<string>();
            foreach (var t in types)
            {
                var methods = t.GetMethods();
                foreach (var m in methods)
                {
                    var selectAttribute = m.GetCustomAttributes()
                                .Where(x => x is SelectMethodAttribute)
                                .Select(x => x).FirstOrDefault();

                    if (selectAttribute != null)
                    {
                        var selectMethod = selectAttribute as SelectMethodAttribute;
                        // For ApiName "Get Items" this yields "select_" + type name + "_GetItems";
                        // removing spaces makes "Get Items" and "GetItems" on one type collide.
                        var name = "select_" + t.AssemblyQualifiedName + "_" + selectMethod.ApiName.Replace(" ", "");

                        if (names.Contains(name)) throw new Exception("Duplicate name " + name);

                        names.Add(name);
                    }

                    var actionAttribute = m.GetCustomAttributes()
                                .Where(x => x is ActionMethodAttribute)
                                .Select(x => x).FirstOrDefault();

                    if (actionAttribute != null)
                    {
                        var actionMethod = actionAttribute as ActionMethodAttribute;
                        // Action names get the same "select_" prefix and share the list, so a
                        // select and an action with equal ApiName on one type also throw.
                        var name = "select_" + t.AssemblyQualifiedName + "_" + actionMethod.ApiName.Replace(" ", "");

                        if (names.Contains(name)) throw new Exception("Duplicate name " + name);

                        names.Add(name);
                    }
                }
            }

            // Reached only when no duplicate was found; the collected names are not returned.
            return ActionResponse.CreateSuccessResponse("Refreshed");
        }
    }
}
