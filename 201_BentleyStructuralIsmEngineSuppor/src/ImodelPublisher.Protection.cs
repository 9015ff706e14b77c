using Bentley.DgnPlatform;

namespace Bentley.Structural.Ism.Engine.Support
{
    public partial class ImodelPublisher
    {
        /// <summary>Records the source ISM file as the provenance of the target; false when it can't be added.</summary>
        unsafe bool AddProvenance(DgnFile* targetDgnFile, DgnFile* sourceDgnFile)
        {
            return ProvenanceManager.AddProvenance(targetDgnFile, sourceDgnFile);
        }

        /// <summary>Protects the target with the password and the export, print and expiry policies; 0 on success.</summary>
        unsafe int ApplyProtectionForPassword(DgnFileBase* targetDgnFile)
        {
            return DigitalRightsManager.Protect(targetDgnFile, m_password, m_allowExport, m_allowPrint, m_expiryDate);
        }

        /// <summary>Protects the target for everyone with the export, print and expiry policies; 0 on success.</summary>
        unsafe int ApplyProtectionForEveryone(DgnFileBase* targetDgnFile)
        {
            return DigitalRightsManager.Protect(targetDgnFile, null, m_allowExport, m_allowPrint, m_expiryDate);
        }
    }
}
