/*
 * Builds, once when the type is initialized, a map from every ClassifyFlag value to a localization
 * extension keyed "ClassifyFlagDescriptions." followed by the flag's name, so each flag can be
 * shown with a localized description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Core.Presentation;

namespace MCodeConfig
{
    public class ClassifyFlagDescription
    {
        public static Dictionary<ClassifyFlag, LocalizeExtension> ClassifyFlagDescriptions { get; private set; } =
            Enum.GetValues(typeof(ClassifyFlag)).Cast<ClassifyFlag>().ToDictionary(
            classifyFlag => classifyFlag,
            classifyFlag => new LocalizeExtension(string.Format("{0}.{1}", "ClassifyFlagDescriptions", classifyFlag)));
    }
}
