using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.Ism.ApiImp
{
   /// <summary>
   /// Interns equal strings to one shared instance and counts hits, duplicates and misses for
   /// tracing.
   /// </summary>
   public class IsmStringCache
   {
      string m_name;

      Dictionary<string, string> m_stringCache;

      int m_cacheHits;

      int m_cacheDuplicates;

      int m_cacheMisses;

      public IsmStringCache(string name, int initialCapacity)
      {
         m_name = name;
         m_stringCache = new Dictionary<string, string>(initialCapacity);

         m_cacheHits = 0;
         m_cacheDuplicates = 0;
         m_cacheMisses = 0;
      }

      /// <summary>
      /// The statistics are traced from the finalizer, so they appear only when the cache is
      /// collected.
      /// </summary>
      ~IsmStringCache()
      {
         Trace.WriteLine("String Cache \"" + (m_name ?? "") +"\" Results:");
         Trace.WriteLine("    Cache Size: " + m_stringCache.Count.ToString());
         Trace.WriteLine("    Cache Hits: " + m_cacheHits.ToString());
         Trace.WriteLine("    Cache Duplicates: " + m_cacheDuplicates.ToString());
         Trace.WriteLine("    Cache Misses: " + m_cacheMisses.ToString());
      }

      /// <summary>
      /// Replaces the dictionary rather than clearing it, so the new capacity applies and the old
      /// storage is released.
      /// </summary>
      public void Clear(int newCapacity)
      {
         m_stringCache = new Dictionary<string, string>(newCapacity);
         m_cacheHits = 0;
         m_cacheDuplicates = 0;
         m_cacheMisses = 0;
      }

      /// <summary>
      /// Returns the first cached instance equal to the input; null passes through uncached.
      /// </summary>
      public string CacheString(string newString)
      {        
         if(newString == null)
         {
            return null;
         }

         string cachedResult;
         if(m_stringCache.TryGetValue(newString, out cachedResult))          
         {
            //If we already are in the cache, then return the old string
            //to save a little bit of memory and potentially
            //speed up some comparisons.

            //Also keep track of how many misses I get in the cache.
            if (Object.ReferenceEquals(newString, cachedResult))
            {
               m_cacheDuplicates++;

               //In this case it is a second reference to the same object...
               //Return the same string because we are going to discard our already made
               //copy...
               return newString;
            }
            else
            {
               m_cacheHits++;
               return cachedResult;
            }
         }
         else
         {
            m_cacheMisses++;
            m_stringCache[newString] = newString;
            return newString;
         }
      }
   }
}
