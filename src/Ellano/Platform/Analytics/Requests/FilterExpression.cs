/*
 * Pairs an expression of type Exp with a list of Parameter objects, so both travel in one
 * serializable request.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Data.Expressions;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class FilterExpression: BaseRequest
    {
        public Exp Expression { get; set; }

        public List<Parameter> Parameters { get; set; }
    }
}
