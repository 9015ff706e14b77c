/*
 * Tracks the install status of a node that is either a feature or a package, keeping the other
 * kind's state at Unknown, and folds both into one Present flag that reads from, and writes to,
 * whichever state is known.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace WixInstallBA
{
    public class FeatureNodeStatus
    {
        public FeatureNodeStatus(FeatureState state)
        {
            FeatureState = state;
            PackageState = PackageState.Unknown;
        }

        public FeatureNodeStatus(PackageState state)
        {
            PackageState = state;
            FeatureState = FeatureState.Unknown;
        }

        /// <summary>
        /// Copies both states, so the copy stays the same kind of node as the source.
        /// </summary>
        public FeatureNodeStatus(FeatureNodeStatus featureNodeStatus)
        {
            FeatureState = featureNodeStatus.FeatureState;
            PackageState = featureNodeStatus.PackageState;
        }
        /// <summary>
        /// Superseded packages and advertised features also count as present.
        /// </summary>
        public bool Present
        {
            get
            {
                return PackageState == PackageState.Present || PackageState == PackageState.Superseded || FeatureState == FeatureState.Local || FeatureState == FeatureState.Advertised;
            }
            // PackageState takes priority when known. If both states are Unknown, the assignment
            // changes nothing, so Present then stays false.
            set
            {
                if (PackageState != PackageState.Unknown)
                {
                    PackageState = value ? PackageState.Present : PackageState.Absent;
                }
                else if (FeatureState != FeatureState.Unknown)
                {
                    FeatureState = value ? FeatureState.Local : FeatureState.Absent;
                }
            }
        }
        public String Id
        {
            get;
            private set;
        }

        public FeatureState FeatureState
        {
            get;
            set;
        }
        public PackageState PackageState
        {
            get;
            set;
        }
    }
}
