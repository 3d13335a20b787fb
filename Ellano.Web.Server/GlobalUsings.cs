// Namespaces that the program's files use without a using of their own (the implicit usings of their
// original projects).
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Threading.Tasks;
