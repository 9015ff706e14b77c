/*
 * General helpers for the ISM API layer: reading numeric environment overrides, null-aware
 * min/max, a string hash that doesn't depend on the runtime, small list and array operations, temp
 * path generation, file removal and copying, and TXR and EC query helpers. Each method is static
 * and independent. None of them keeps shared state between calls.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using System.Collections.Generic;
using System;
using p = System.IO.Path;
using System.IO;
using Bentley.Structural.Ism;
using System.Threading;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Configuration;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
  public static class IsmUtilities
    {
    public static double? ReadEnvironmentVariableDouble (string variableName)
      {
      // Returns null without logging when the variable is unset. A value that double.TryParse
      // rejects under the current culture is logged and also gives null, so callers can fall back
      // to their default in both cases.
      string s = System.Environment.GetEnvironmentVariable (variableName);
      if (s == null)
        {
        return null;
        }
      double v;
      if (double.TryParse (s, out v))
        {
        IsmLogger.info(string.Format ("Using custom {0} value of {1}", variableName,v.ToString())) ;
        return v;
        }
      else
        {
        IsmLogger.error(string.Format ("Ignoring invalid custom {0} value of \"{1}\"", variableName, s));
        return null;
        }
      }

    public static double? MaxConsideringNulls (double? value1, double? value2)
      {
      double? d;
        // d is the first non-null value and e the second. When one input is null both end up as
        // the other, so (null, 3) gives Max(3, 3) = 3, while (2, 5) gives 5.
        d = value1 ?? value2;
      if (d == null)
        {
        return null;
        }
      double? e ;
      e = value2 ?? value1;
      return Math.Max (d.Value, e.Value);
      }
    public static double? MinConsideringNulls(double? value1, double? value2)
      {
      double? d;
      d = value1 ?? value2;
      if (d == null)
        {
        return null;
        }
      double? e;
      // Same pairing as MaxConsideringNulls: (4, null) gives Min(4, 4) = 4, and (null, null)
      // returns null above.
      e = value2 ?? value1;
      return Math.Min(d.Value, e.Value);
      }
    /// <summary>
    /// Disposes the object if not null.
    /// </summary>
    public static void DisposeIfNotNull (IDisposable disposable)
      {
      if (disposable != null)
        {
        disposable.Dispose ();
        }
      }
    /// <summary>
    /// Same as str.GetHashCode(), except that the result should be consistent
    /// across different (x86/x64) versions, machines, etc.    
    /// Based on http://stackoverflow.com/questions/5788067/better-string-hash
    /// </summary>
    public static int ConsistentHashCode (string str)
      {
      return TraditionalHashCode (str);
      }
    /// <summary>
    /// From http://stackoverflow.com/questions/5788067/better-string-hash
    /// </summary>
    private static int TraditionalHashCode (string theString)
      {
      int m_iIndex = 0;
      int m_iHash1 = 352654597;
      int m_iHash2 = m_iHash1;

      // Each pass consumes up to four characters: the first two are packed into one int (low and
      // high 16 bits) and mixed into m_iHash1, and the next two are mixed into m_iHash2. For
      // "abc", m_iHash1 takes 'a' | 'b' << 16 and m_iHash2 takes 'c', then m_iIndex becomes 4,
      // iLength becomes -1, and the loop ends.
      for (int iLength = theString.Length; iLength > 0; iLength -= 4)
        {
        int iValue = (theString [m_iIndex] | (
          (
          iLength == 1
          ? 0
          : theString [m_iIndex + 1]
          ) << 16));

        // The shifts and additions rely on int wrap-around in an unchecked context. The right
        // shift is arithmetic because the value is a signed int.
        m_iHash1 = ((m_iHash1 << 5) + m_iHash1 + (m_iHash1 >> 27)) ^ iValue;

        if (iLength > 2)
          {
          iValue = (theString [m_iIndex + 2] | (
            (
            iLength == 3
            ? 0
            : theString [m_iIndex + 3]
            ) << 16));

          m_iHash2 = ((m_iHash2 << 5) + m_iHash2 + (m_iHash2 >> 27)) ^ iValue;
          m_iIndex += 4;

          }
        else
          {
          break;
          }
        }

      // An empty string skips the loop, so both hashes keep the starting constant.
      return m_iHash1 + (m_iHash2 * 1566083941);
      }
    private static short GenerateIdFromResourceName(string s)
      {

      int hash1 = 352654597;
      int hash2 = hash1;

      int n;
      int i;

      // compute the integer hash for the string
      for (n = s.Length, i = 0; i < n; i++)
        {
        if (i % 2 == 0)
          {
          hash1 = ((hash1 << 5) + hash1) ^ s[i];
          }
        else
          {
          hash2 = ((hash2 << 5) + hash2) ^ s[i];
          }
        }

      int hash = hash1 + (hash2 * 1566083941);

      // now xor upper and lower 16 bits to get a 16 bit short
      return (short)(((short)(hash >> 16)) ^ ((short)hash));
      }
    public static bool AllValueSame<Type>(IList<Type> list)
      {
      if (list.Count == 0)
        {
        return true;
        }
      Type firstValue = list[0];
      // Elements are compared with Equals against the first one. A list with one element or no
      // elements counts as uniform.
      for (int i = 0; i < list.Count; i++)
        {
        if (!list[i].Equals(firstValue))
          {
          return false;
          }
        }
      return true;
      }
    public static IList<TypeX> CreateUniformList<TypeX>(int length, TypeX value)
      {
      IList<TypeX> list = new List<TypeX>();
      for (int i = 0; i < length; i++)
        {
        // The same value is added length times, so for a reference type every slot refers to one
        // shared object.
        list.Add(value);
        }
      return list;
      }
    /// <summary>
    /// Two overloads exist because a ref argument must match the parameter type exactly, so a
    /// List&lt;T&gt; variable can't be passed as ref IList&lt;T&gt;.
    /// </summary>
    public static void CreateListIfNull<TypeX>(ref List<TypeX> list)
      {
      if (null == list)
        {
        list = new List<TypeX>();
        }
      }
    public static void CreateListIfNull<TypeX>(ref IList<TypeX> list)
      {
      if (null == list)
        {
        list = new List<TypeX>();
        }
      }
    public static void RemoveRange<TypeX>(IList<TypeX> listToModify, ICollection<TypeX> objectsToRemove)
      {
      foreach (TypeX elem in objectsToRemove)
        {
        // Remove takes out only the first match for each element, so duplicates in listToModify
        // survive unless objectsToRemove holds them as often.
        listToModify.Remove(elem);
        }
      }
    /// <summary>
    /// Removes all null references from the given List
    /// </summary>
    public static void RemoveNulls<TypeX>(List<TypeX> list)
      {
      list.RemoveAll(
        delegate(TypeX value)
          {
          return null == value;
          }
        );
      }
    /// <summary>
    /// Sets all values of an array to a specified value
    /// </summary>
    public static void SetAllArrayValues<Type>(Type[] array, Type value)
     {
     if (null == array)
       {
       return;
       }
     for(int i = 0; i < array.Length; i++)
       {
       array[i] = value;
       }
     }
    public static void SetAllListValues<Type>(List<Type> list, Type value)
      {
      if (null == list)
        {
        return;
        }
      for (int i = 0; i < list.Count; i++)
        {
        list[i] = value;
        }
      }
    public static List<Type> ShiftedList<Type>(IList<Type> list, int shiftBy)
      {
      if (null == list)
        {
        return null;
        }
      int n = list.Count;
      List<Type> r = new List<Type>(n);
      for (int i = 0; i < n; i++)
        {
        // Element i of the result comes from index i + shiftBy, wrapping around. For [a, b, c]
        // with shiftBy 1 the result is [b, c, a]. An empty list skips the loop and returns an
        // empty list.
        int iSrc = (i + shiftBy) % n;
        r.Add(list[iSrc]);
        }
      return r;
      }
    public static Type[] ShiftedArray<Type>(Type[] array, int shiftBy)
      {
      if (null == array)
        {
        return null;
        }
      int n = array.Length;
      Type[] r = new Type[n];
      for (int i = 0; i < n; i++)
        {
        int iSrc = (i + shiftBy) % n;
        r[i] = array[iSrc];
        }
      return r;
      }
    /// <summary>
    /// Removes the element at the last index, unless the list is null, empty, or has just one element
    /// </summary>
    public static void RemoveClosingValue<Type>(IList<Type> list)
      {
      if (null == list)
        {
        return;
        }
      int n = list.Count;
      if (0 == n || 1 == n)
        {
        return;
        }
      list.RemoveAt(n - 1);
      }
    /// <summary>
    /// Adds the element at index 0 to the end of the list, unless the list is null or empty.
    /// </summary>
    public static void AddClosingValue<Type>(IList<Type> list)
      {
      if (null == list)
        {
        return;
        }
      if (0 == list.Count)
        {
        return;
        }
      // Used with RemoveClosingValue as an inverse pair: [a, b] becomes [a, b, a], and removing
      // the last element gives [a, b] again.
      list.Add(list[0]);
      }

    public static void ScrambleList<T>(IList<T> list) 
      {
      if (null == list)
        {
        return;
        }
      // The fixed seed makes the shuffle the same on every run for a list of a given length.
      Random rng = new Random(2345);
      int n = list.Count;
      while (n > 1)
        {
        // Each step swaps position n - 1 with a random earlier position k taken from [0, n - 2].
        int k = rng.Next(n - 1);
        n--;
        T value = list[n];
        list[n] = list[k];
        list[k] = value;
        }
      }
    public static List<Type2> CastList<Type1, Type2>(IList<Type1> list)
      {
      if (null == list)
        {
        return null;
        }
      List<Type2> r = new List<Type2>(list.Count);
      foreach (Type1 v in list)
        {
        // Casting through object allows only reference and unboxing conversions. User-defined
        // conversions are not applied, and a mismatch throws InvalidCastException.
        r.Add((Type2)(object)v);
        }
      return r;
      }
    public static string GenerateRandomTempPath(string prefix, string suffix)
      {
      if (null == prefix)
        {
        prefix = "ISM-";
        }
      if (null == suffix)
        {
        suffix = "";
        }
      string path;
      do
        {
        // The loop only checks that nothing exists at the path; it creates no file or folder, so
        // the caller must create one itself.
        path = p.GetTempPath() + prefix + p.GetRandomFileName() + suffix;
        }
      while (Directory.Exists(path) || File.Exists(path));
      return path;
      }
    public static string GenerateRandomTempPath()
      {
      return GenerateRandomTempPath(null, null);
      }
    /// <summary>
    /// Similar to System.IO.Path.GetRandomFileName, except that it gives a path in the
    /// Windows temp directory, and the file name ends in ".dgn"
    /// </summary>
    public static string GenerateRandomTempDgnPath()
      {
      return GenerateRandomTempPath(null, ".dgn");
      }
    public static void RemoveDirectoryIfExists(string directoryPath)
      {
      if (null != directoryPath)
        {
        if (Directory.Exists(directoryPath))
          {
          // The recursive flag deletes the folder together with all of its contents.
          Directory.Delete(directoryPath, true);
          }
        }
      }
    /// <summary>
    /// Waits 1 second before retrying on exception
    /// </summary>
    public static void RemoveFileIfExists(string filePath)
      {
      if (null != filePath)
        {
        if (File.Exists(filePath))
          {
          try
            {
            // Makes up to three attempts: a plain delete, a delete after a forced garbage
            // collection and finalizer run, and a delete after a one-second sleep. Only
            // IOException is retried, and the third attempt lets its exception propagate to the
            // caller.
            File.Delete(filePath);
            }
          catch (IOException)
            {

            IsmLogger.error("Catching exception trying to remove file " + filePath);
            IsmLogger.error("Will garbage collect and re-try");
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
              {
              File.Delete(filePath);
              }
            catch (IOException)
              {
              IsmLogger.error("Catching exception AGAIN trying to remove file (garbage collecting didn't help)");
              IsmLogger.error("Will Sleep and re-try");
              Thread.Sleep(1000);
              File.Delete(filePath);
              }
            }
          }
        }
      }
    public static void CopyFileEnsureWritable(string filePath,string newFilePath)
      {
      // This File.Copy overload throws if newFilePath already exists.
      File.Copy(filePath, newFilePath);
      //Some of the DGNs are distributed as read-only files. Copying them sets 
      //the new file to read-only, too. This causes problems later if we need to open the file
      FileAttributes attributes = File.GetAttributes(newFilePath);
      if ((attributes & FileAttributes.ReadOnly) != 0)
        {
        // Clears only the ReadOnly bit and keeps every other attribute.
        File.SetAttributes(newFilePath,attributes&~ FileAttributes.ReadOnly);
        }
      }
    public static void MoveFileEnsureWritable(string sourcePath, string targetPath)
      {
      FileStream fileStream = null;

      try
        {
        FileInfo fileInfoSource = new FileInfo(sourcePath);
        FileInfo fileInfoTarget = new FileInfo(targetPath);

        if (!fileInfoSource.Exists)
          {
          throw new System.IO.IOException(string.Format("File '{0}' does not exist", sourcePath));
          }

        // The target is removed first because FileInfo.MoveTo throws when the destination already
        // exists.
        RemoveFileIfExists(fileInfoTarget.FullName);
        fileInfoSource.MoveTo(fileInfoTarget.FullName);

        //Some of the DGNs are distributed as read-only files. Moving them keeps 
        //the file read-only, too. This causes problems later if we need to open the file
        FileAttributes attributes = File.GetAttributes(fileInfoTarget.FullName);
        if ((attributes & FileAttributes.ReadOnly) != 0)
          {
          File.SetAttributes(fileInfoTarget.FullName, attributes & ~FileAttributes.ReadOnly);
          }
        }
      finally
        {
        if (fileStream != null)
          {
          fileStream.Close();
          }
        }
      }
    public static void CreateBlankTxr(string txrPath)
      {
      IsmModel model = new IsmModel();
      model.WriteTxr(txrPath);
      }
    public static IList<string> ReadTxrIsmIds(string txrPath)
      {
      IList<IECInstance> instances = IsmTxrIO.ReadTxr(txrPath, false);
      List<string> list = new List<string>(instances.Count);
      foreach (IECInstance instance in instances)
        {
        // Ids are returned in the order ReadTxr yields the instances.
        list.Add(instance["Id"].StringValue);
        }
      return list;
      }

   
    public static List<IECInstance> RunQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries)
      {
      PersistenceService service = PersistenceServiceFactory.GetService();
      List<IECInstance> instanceList = new List<IECInstance>();
      foreach (ECQuery query in queries)
        {
        using (QueryResults results = service.ExecuteQuery(connection, query, 100, LoadModifiers.None))
          {
          // ElementsInAllPages gathers results from all pages of each query. Results keep query
          // order, and no duplicates are removed across queries.
          foreach (IECInstance instance in results.ElementsInAllPages)
            {
            instanceList.Add(instance);
            }
          }
        }
      return instanceList;
      }
      public static List<IECInstance> RunQueriesThreaded(RepositoryConnection connection, IEnumerable<ECQuery> queries)
      {
      // Delegates to RunQueries, so the queries run one after another on the calling thread.
      return RunQueries(connection, queries);
      }
    public static List<IECInstance> ConvertToCurrentSchema(IList<IECInstance> instances)
      {
      Stopwatch stopwatch = Stopwatch.StartNew();
      List<IECInstance> newInstances= IsmSchemaConverter.ConvertToCurrentSchema(instances);
      stopwatch.Stop();
      // Elapsed milliseconds are shown as seconds with three decimals, so 1234 ms is written as
      // "1.234".
      Trace.WriteLine("Converting schema took " + (((double)stopwatch.ElapsedMilliseconds) / 1000.0).ToString("0.000") + " seconds for " + instances.Count.ToString() + " instances");
      return newInstances;
      }
    }
}
