using System;
using System.Collections.Generic;
using System.Linq;

using Common = Bentley.Structural.Ism.ApiImp;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.Structural.Ism.DgnRepository.Support;

namespace Bentley.Structural.Ism.DgnRepository
    {
    using DgnFile = Bentley.DgnPlatformNET.DgnFile;
    /// <summary>
    /// Upgrades repositories to the current ISM schema. The work is done on a temporary copy of the file,
    /// which replaces the original once the upgrade has finished.
    /// </summary>
    public static class IsmDgnRepositoryUpgrader
        {
        /// <summary>
        /// Upgrades the repository if it uses a historical schema version (or always, if forced). The instances are
        /// re-saved in a temporary copy, the ISM schemas are re-registered, the password and the file are upgraded,
        /// and the converted instances are committed with a history message. The copy then replaces the original.
        /// </summary>
        /// <param name="repositoryPath">Path to the repository</param>
        /// <param name="force">Upgrade even if the repository does not require it</param>
        /// <returns>True if the repository was upgraded</returns>
        public static bool Upgrade(string repositoryPath, bool force = false)
            {
            // This starts as null so that the finally block does nothing when no copy was made.
            string tempRepositoryPath = null;
            try
                {
                // check if it requires upgrade
                using (var openSourceRepository = new IsmDgnRepository(repositoryPath))
                    {
                    openSourceRepository.OpenConnection(false);

                    // A repository that is already current is left untouched, and no temporary
                    // copy is made, unless force is true.
                    if (!force && !RequiresUpgrade(openSourceRepository))
                        {
                        return false;
                        }

                    // it requires upgrade, so copy existing repository to temp path
                    tempRepositoryPath = Common.IsmUtilities.GenerateRandomTempDgnPath();
                    Common.IsmUtilities.CopyFileEnsureWritable(repositoryPath, tempRepositoryPath);

                    using (var targetRepository = new IsmDgnRepository(tempRepositoryPath))
                        {
                        targetRepository.OpenConnection(false);

                        // upgrade by re-saving ec instances in the new repository
                        targetRepository.CreateTransactionLogEntries = false;

                        var ecQueries = Common.IsmSchema.GetIsmObjectECQueries(null, targetRepository.ConnectionSchema);
                        ecQueries.AddRange(Common.IsmSchema.GetIsmCustomDataECQueries(targetRepository.ConnectionSchema));
                        var instances = targetRepository.RunQueries(ecQueries, false);

                        // convert the instances to the current ISM schema
                        var convertedInstances = Common.IsmUtilities.ConvertToCurrentSchema(instances);

                        var sourceObjectSet = targetRepository.GetSourceObjectSet(null, instances, false);
                        using (var changeSet = sourceObjectSet.CreateChangeSet(false))
                            {
                            if (changeSet != null && changeSet.HasChanges == true)
                                targetRepository.CommitChangeSet(changeSet, true, null, false);
                            }

                        // re-register the ISM 'schema' to the DGN and update version tag
                        IntPtr dgnModelRefPtr = targetRepository.DgnModel.GetNative();
                        // The schemas are imported only after the re-save, so the file's version
                        // tag is updated after the instances have been written again.
                        Bentley.ECXAttributes.ECXAttributes.Initialize();
                        Bentley.ECXAttributes.ECXAttributes.ImportSchema(dgnModelRefPtr, Common.IsmSchema.GetSchema(), true);
                        Bentley.ECXAttributes.ECXAttributes.ImportSchema(dgnModelRefPtr, Common.IsmSchema.GetDesignSyncSchema(), true);
                        // The password is tied to the schema major and minor version, so it has to
                        // be upgraded to match the schema that was just imported.
                        StatusInt status = (StatusInt)IsmDigitalRights.UpgradeDgnPassword(targetRepository.DgnFile, Common.IsmSchema.EcSchemaMajorVersion, Common.IsmSchema.EcSchemaMinorVersion);
                        if (StatusInt.Success != status)
                            {
                            Common.IsmExceptionHelper.Throw(string.Format(Resources.ERROR_FailedToUpgradePassword, status));
                            }
                        status = (StatusInt)IsmDgnUpgrader.Upgrade(targetRepository.DgnFile);
                        if (StatusInt.Success != status)
                            {
                            Common.IsmExceptionHelper.Throw(string.Format(Resources.ERROR_FailedToUpgradeDgn, status));
                            }
                        // The reconnect makes the second commit run against the file as it is
                        // after the schema and DGN upgrades.
                        targetRepository.CloseConnection();

                        // second commit of the converted instances, this time with a history entry
                        targetRepository.OpenConnection(false);
                        targetRepository.CreateTransactionLogEntries = true;
                        String message = string.Format(Resources.LOG_UpgradedHistory, Common.IsmSchema.EcSchemaMajorVersion, Common.IsmSchema.EcSchemaMinorVersion);

                        targetRepository.CommitInstances(convertedInstances, false, false, message, true);
                        }
                    }

                // replace the original, old repository with the new one from temp
                Common.IsmUtilities.MoveFileEnsureWritable(tempRepositoryPath, repositoryPath);
                return true;
                }
            finally
                {
                // After a successful move there is nothing left at the temp path; after a failure
                // this deletes the partial copy and the original is unchanged.
                Common.IsmUtilities.RemoveFileIfExists(tempRepositoryPath);
                }
            }



        public static bool RequiresUpgrade(String repositoryPath)
            {
            using (var repository = new IsmDgnRepository(repositoryPath))
                {
                // This repository is opened with true, where Upgrade opens with false.
                repository.OpenConnection(true);
                return RequiresUpgrade(repository);
                }
            }
        /// <summary>
        /// Simply check if the repository uses a historical schema version
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public static bool RequiresUpgrade(IsmDgnRepository repository)
            {
            // The connection must already be open; ConnectionSchema is read from it.
            repository.VerifyConnectionOpen(false);
            return Common.IsmSchema.IsHistoricalVersion(repository.ConnectionSchema);
            }
        /// <summary>
        /// Performs upgrade on a seed file. Seed files do not have instances so we can't just open and save them.
        /// </summary>
        /// <param name="seedPath">Path to the seed file</param>
        /// <returns>True on success</returns>
        public static bool UpgradeSeedFile(string seedPath)
            {
            DgnDocument seedDoc = DgnDocument.CreateForLocalFile(seedPath);
            StatusInt loadStatus;
            using (DgnFileOwner dgnFileOwner = DgnFile.Create(seedDoc, DgnFileOpenMode.ReadWrite))
                {
                DgnFile dgnFile = dgnFileOwner.DgnFile;
                DgnFileStatus openStatus = dgnFile.LoadDgnFile(out loadStatus);
                if (openStatus != DgnFileStatus.Success || StatusInt.Success != loadStatus)
                    {
                    return false;
                    }
                // Seed files only need the dictionary model; each failure returns false instead of
                // throwing.
                loadStatus = dgnFile.FillDictionaryModel();
                if (StatusInt.Success != loadStatus)
                    {
                    return false;
                    }

                loadStatus = (StatusInt)IsmDgnUpgrader.Upgrade(dgnFile);
                if (StatusInt.Success != loadStatus)
                    {
                    return false;
                    }
                return true; // success
                }
            }
        }//End IsmDgnRepositoryUpgrader
    }
