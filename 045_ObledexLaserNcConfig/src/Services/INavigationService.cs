/*
 * A target reports IsOpened and receives an anchor and argument dictionary in OnNavigate.
 */
using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Services
{
    public interface INavigationTarget
    {
        bool IsOpened { get; }

        void OnNavigate(string anchor, Dictionary<string, object> args);
    }

    public interface INavigationService
    {
        /// <summary>
        /// Takes the same anchor and arguments as OnNavigate, plus a pushStack flag.
        /// </summary>
        void GoTo(INavigationTarget navigationTarget, string anchor, Dictionary<string, object> args, bool pushStack);

        void GoBack();
    }
}
