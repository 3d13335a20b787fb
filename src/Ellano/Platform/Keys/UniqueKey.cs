/*
 * Builds a text key from either a fixed string or six parts joined with underscores, and ToString
 * chooses between the two.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using System;

namespace Ellano.Platform.Keys
{
    public class UniqueKey
    {
        public UniqueKey()
        {

        }

        public UniqueKey(string company, ModuleType moduleType,
            string module, string app, UniqueType type, string key)
        {
            Company = company;
            ModuleType = moduleType;
            Module = module;            
            UniqueType = type;
            App = app;
            Key = key;
        }

        /// <summary>
        /// Setting only StaticKey makes ToString return that value unchanged, and the six parts
        /// stay unset.
        /// </summary>
        public UniqueKey(string key)
        {
            StaticKey = key;
        }

        string Company { get; set; }
        ModuleType ModuleType { get; set; }
        string Module { get; set; }
        string App { get; set; }
        UniqueType UniqueType { get; set; }
        string Key { get; set; }
        public string StaticKey { get; set; }

        public override string ToString()
        {
            try
            {
                // With no StaticKey, company "C", module type T, module "M", app "A", UniqueType
                // None and key "K" give "C_T_M_A_K". A type other than None adds its name and an
                // underscore before the key.
                return !string.IsNullOrEmpty(StaticKey) ? StaticKey : Company + "_" + ModuleType.ToString() + "_" + Module + "_" +   App + "_" + (UniqueType == UniqueType.None ? "" : UniqueType.ToString() + "_") + Key;
            }
            catch (Exception)
            {
                // Any exception while the key is built gives an empty string and is not passed on.
                return "";
            }
        }

    }
}
