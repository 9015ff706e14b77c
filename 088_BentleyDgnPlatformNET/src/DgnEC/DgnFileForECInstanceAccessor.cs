/*
 * Declares a DgnFile named-value accessor; all behaviour comes from its generic base.
 */
using System.Security.Permissions;
using Bentley.Collections;
using Bentley.ECSystem.Repository;


namespace Bentley.DgnPlatformNET.DgnEC
    {
    public class DgnFileForECInstanceAccessor : NamedValueAccessor<DgnFileForECInstanceAccessor, DgnFile>
        {
        }
    }
