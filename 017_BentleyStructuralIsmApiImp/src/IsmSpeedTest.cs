/*
 * Measures wall-clock time and managed heap size around writing and reading a set of EC instances,
 * and reports the figures through Trace. The public entry point forwards to the third variant,
 * which loads a model through the API, builds an instance list with relationships, then times a
 * TXR write and read. The first variant converts the source into a file system repository, reads
 * its instances, then times writing a fresh repository, reading it back from a moved directory,
 * and the same TXR round trip. Each measured step sits between Start and Report, which both force
 * full garbage collections so memory figures count only reachable objects. Temporary repositories
 * and the TXR file are removed in finally blocks even if a step throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
   static class IsmSpeedTest
   {
      /// <summary>
      /// Only the third variant runs from here; TestSpeedAndSize1 runs only when called directly.
      /// </summary>
      public static void TestSpeedAndSize(string repositoryPath)
      {
         TestSpeedAndSize3(repositoryPath);
      }

      public static void TestSpeedAndSize1(string repositoryPath)
      {
         string txrPath = @"d:\temp\testtxr.txr";

         string fsrPath = null;

         // Both random temporary directories are cleaned up in the finally block.
         string fsrPath2 = IsmUtilities.GenerateRandomTempPath();

         string fsrPath3 = IsmUtilities.GenerateRandomTempPath();

         try
         {
            // The converted repository supplies the instances used as test data for every timed
            // step.
            fsrPath = CreateFsrFromDgn(repositoryPath);

            IsmFileSystemRepository repository = new IsmFileSystemRepository(fsrPath);

            List<IECInstance> instances = repository.Read(null, false);

            // The source repository is deleted once its instances are in memory, so only the list
            // stays alive for the measurements.
            RemoveFsr(fsrPath);

            IsmUtilities.RemoveFileIfExists(txrPath);

            // Clearing the reference lets the forced collection in Start reclaim the repository
            // before the baseline is taken.
            repository = null;


            long startMemory;
            DateTime startTime;
            Start(out startTime, out startMemory);
            // Start followed at once by Report records the baseline: time is near zero and the
            // total is mostly the memory held by the instance list.
            Report("Initial Conditions", startTime, startMemory);

            Start(out startTime, out startMemory);
            repository = new IsmFileSystemRepository(fsrPath2);
            repository.CommitInstances(instances, true, false, null, false);
            repository = null;
            Report("Write FSR", startTime, startMemory);

            // After the move, the read below uses the new path, and fsrPath2 is nulled so cleanup
            // targets only fsrPath3.
            Directory.Move(fsrPath2, fsrPath3);
            fsrPath2 = null;

            Start(out startTime, out startMemory);
            repository = new IsmFileSystemRepository(fsrPath3);
            // The result is discarded, and Report collects before measuring, so the memory change
            // shows what stays reachable afterwards, not peak use.
            repository.Read(null, false);
            repository = null;
            Report("Read FSR", startTime, startMemory);

            Start(out startTime, out startMemory);
            IsmTxrIO.WriteTxr(txrPath, instances, false);
            Report("Write TXR", startTime, startMemory);

            Start(out startTime, out startMemory);
            IsmTxrIO.ReadTxr(txrPath, false);
            Report("Read TXR", startTime, startMemory);
         }
         finally
         {
            RemoveFsr(fsrPath);
            RemoveFsr(fsrPath2);
            RemoveFsr(fsrPath3);
            IsmUtilities.RemoveFileIfExists(txrPath);
         }
      }

      public static void TestSpeedAndSize3(string repositoryPath)
      {
         string txrPath = @"d:\temp\testtxr.txr";

         string fsrPath = null;

         string fsrPath2 = IsmUtilities.GenerateRandomTempPath();

         string fsrPath3 = IsmUtilities.GenerateRandomTempPath();

         try
         {
            IsmApi api = IsmApiImplementation.GetApi();
            IsmModel model = api.ReadRepository(repositoryPath, null, null, null);
            // Relationships are included so the TXR round trip covers the full set.
            List<IECInstance> instances = model.CreateEcInstanceList(includeRelationships: true);


            long startMemory;
            DateTime startTime;
            Start(out startTime, out startMemory);
            Report("Initial Conditions", startTime, startMemory);



            Start(out startTime, out startMemory);
            IsmTxrIO.WriteTxr(txrPath, instances, true);
            Report("Write TXR", startTime, startMemory);

            Start(out startTime, out startMemory);
            IsmTxrIO.ReadTxr(txrPath, true);
            Report("Read TXR", startTime, startMemory);
         }
         finally
         {
            RemoveFsr(fsrPath);
            RemoveFsr(fsrPath2);
            IsmUtilities.RemoveFileIfExists(txrPath);
         }
      }

      /// <summary>
      /// Maps each object's Id to its supported property values as user strings plus a "Tag" entry,
      /// which the extra capacity slot reserves. A repeated Id overwrites the earlier entry, and a
      /// property named "Tag" is replaced by the tag.
      /// </summary>
      private static Dictionary<string, Dictionary<string, string>> CreatePropertyDictionary(IsmModel model)
      {
         List<IsmObject> objects = model.GetObjects();
         Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>(objects.Count);
         IList<string> supportedProperties;
         Dictionary<string, string> valueDictionary;
         foreach (IsmObject obj in objects)
         {
            supportedProperties = obj.SupportedProperties();

            valueDictionary = new Dictionary<string, string>(supportedProperties.Count + 1);

            foreach (string property in supportedProperties)
            {
               valueDictionary[property] = obj.GetUserValueString(property);
            }
            valueDictionary["Tag"] = obj.ChangeManagementUiTag(IsmObject.UiTagLength.Long);

            dictionary[obj.Id] = valueDictionary;
         }
         return dictionary;
      }

      private static string CreateFsrFromDgn(string repositoryPath)
      {
         string fileSystemRepositoryPath;
         string convertRoot = IsmIpcApplicationSide.ReadFilteredRepositoryWithoutUi(repositoryPath,
                                                                                    0,
                                                                                    0,
                                                                                    null,
                                                                                    null,
                                                                                    null,
                                                                                    out fileSystemRepositoryPath);

         // A non-null return is treated as an error description and thrown; otherwise the out path
         // names the new repository.
         if (convertRoot != null)
         {
            IsmExceptionHelper.Throw(convertRoot);
         }
         return fileSystemRepositoryPath;
      }

      private static void RemoveFsr(string fsrPath)
      {
         IsmUtilities.RemoveDirectoryIfExists(fsrPath);
      }

      private static void Start(out DateTime startTime, out Int64 startMemory)
      {
         // Memory is sampled before the clock starts, and Report reads the clock before sampling
         // memory, so forced collections fall outside the timed interval.
         startMemory = CurrentMemoryUsage();
         startTime = CurrentTime();
      }

      private static void Report(string label, DateTime startTime, Int64 startMemory)
      {
         DateTime endTime = CurrentTime();
         Int64 endMemory = CurrentMemoryUsage();

         Trace.WriteLine(label);
         Trace.Indent();
         ReportTimeUsage("Time:", startTime, endTime);
         ReportMemoryUsage("Memory", startMemory, endMemory);
         Trace.Unindent();
      }

      private static DateTime CurrentTime()
      {
         return DateTime.Now;
      }

      private static void ReportTimeUsage(string label, DateTime startTime, DateTime endTime)
      {
         TimeSpan time = endTime.Subtract(startTime);
         // TotalSeconds keeps the fraction, so 1500 ms prints as 1.5.
         string timeString = time.TotalSeconds.ToString();;
         Trace.WriteLine(label + timeString + " seconds");
      }

      private static void ReportMemoryUsage(string label, Int64 previousUsage, Int64 endUsage)
      {
         // The change is negative when a step frees memory held at its start; 1,000,000 before and
         // 800,000 after gives -200,000.
         Int64 changeInUsage = endUsage - previousUsage;
         Trace.WriteLine(label);
         Trace.WriteLine("    " + endUsage.ToString() + " bytes (total)");
         Trace.WriteLine("    " + changeInUsage.ToString() + " bytes (change)");
      }

      private static Int64 CurrentMemoryUsage()
      {
         GC();
         // Passing true asks GetTotalMemory itself to collect again before returning its count, on
         // top of the collections in GC().
         Int64 mem = System.GC.GetTotalMemory(forceFullCollection: true);
         return mem;
      }

      private static void GC()
      {
         //More agressive garbage collection that I've been able to 
         //see in other tests. Also helps things to be mostly repeatbale
         System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
         // Finalizers run between the two passes, so objects they release are reclaimed by the
         // second collection.
         System.GC.WaitForPendingFinalizers();
         System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
      }
   }
}
