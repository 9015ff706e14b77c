using System.Collections.Generic;
using Bentley.EC.Plugin;

using Bentley.EC.Presentation.Content;
using System;
using System.Drawing;
using Bentley.Collections;

using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Presentation.Image
    {
    /// <summary>
    /// Class that encapsulates image retrieving and parsing logic
    /// </summary>
    public abstract class BaseImageProvider : ImageProvider
        {
        /// <summary>
        /// Gets the image cache dictionary
        /// </summary>
        private Dictionary<string, ECImage> m_imageCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseImageProvider"/> class.
        /// </summary>
        public BaseImageProvider()
            {
            // Cache keyed by the string from GetCacheKey; shared by all calls on this provider
            // instance.
            m_imageCache = new Dictionary<string, ECImage>();
            }

        /// <summary>
        /// Returns true if the specified imageMonikerType is supported by this provider
        /// </summary>
        /// <param name="imageMonikerType">The image moniker type as defined in <see cref="ImageMonikerPartsNames"/></param>
        /// <returns>true if the imageMonikerType is supported</returns>
        public bool IsImageMonikerTypeSupported(string imageMonikerType)
            {
            // Builds a new list on each call, so a lookup costs a small allocation.
            return SupportedImageMonikerTyeps.Contains(imageMonikerType);
            }

        /// <summary>
        /// Gets the supported image moniker types for this provider
        /// </summary>
        public List<string> SupportedImageMonikerTyeps
            {
            get
            {
                // note that "ECLiteralImage" is included in the list of supported types as well +++
                // but is not item in the shared DefaultImageProvider list of supported types +++
                return new List<string> {"ECSchemaImage", "ECClassImage", "ECRelationshipClassImage", 
                    "ECInstanceImage", "ECPropertyImage", "ECLiteralImage", "ECRepositoryImage"};
            }
            }

        /// <summary>
        /// Gets a list of candidate image names parsedfrom the <see cref="ImageKey"/>.
        /// The provider should iterate over the list and attempt 
        /// to retrieve the image for each name in the list, and stop when an image is found.
        /// </summary>
        /// <param name="imageKey">The image key</param>
        /// <returns>A list of candidate names</returns>
        public IList<string> GetCandidateImageNames(ImageKey imageKey)
            {
                // Check the image moniker type and parse the accordingly
                switch (imageKey.Type)
                    {
                    case "ECSchemaImage":
                        // Each parser returns names ordered from most to least specific; callers
                        // try them in order and stop at the first image found.
                        return ParseSchemaImageMoniker(imageKey);
                    case "ECClassImage":
                        return ParseClassImageMoniker(imageKey);
                    case "ECRelationshipClassImage":
                        // Relationship classes use the same naming as plain classes.
                        return ParseClassImageMoniker(imageKey);
                    case "ECInstanceImage":
                        return ParseInstanceImageMoniker(imageKey);
                    case "ECPropertyImage":
                        return ParsePropertyImageMoniker(imageKey);
                    case "ECRepositoryImage":
                        return ParseECRepositoryImageMoniker(imageKey);
                    case "SearchResultsImage":
                        return ParseSearchResultsImageMoniker(imageKey);
                    case "ECLiteralImage":
                        {
                        // A literal key is used as the single candidate name, with no state or
                        // schema parsing.
                        IList<string> list = new List<string>();
                        list.Add(imageKey.ID);
                        return list;
                    }
                    default:
                        string message = "The ImageKey (Type:" + imageKey.Type + ", ID:" + imageKey.ID + ") passed for parsing has invalid type";
                        // An unknown type is logged and asserted, then yields an empty list so the
                        // caller finds no candidate instead of throwing.
                        LoggerManager.LogErrorAndAssert(Logger.Instance, message);
                        return new List<string>();
                    }
            }

        private static string[] ParseStates(string imageId, out string withoutStates)
            {
                // Remove states from the image ID string:
                int indexOfStates = imageId.IndexOf("+", StringComparison.Ordinal);
                // With no '+', the ID has no states: an empty array is returned and the whole ID
                // is kept. For "S:C+A+B" this returns ["A","B"] and "S:C".
                if (-1 == indexOfStates)
                    {
                    withoutStates = imageId;
                    return new string [0];
                    }

                withoutStates = imageId.Substring(0, indexOfStates);
                string states = imageId.Substring(indexOfStates + 1);
                return states.Split( '+' );
            }

        private static IList<string> ParseSchema(string withoutStates, out string withoutSchema, bool includeVersionedSchemaName)
            {
                IList<string> fileNames = new List<string>();

                // Remove schema name from the string:
                int indexOfSchema = withoutStates.Length;
                // Without ':' the whole string counts as the schema name and nothing is left for
                // class or property.
                withoutSchema = "";
                if (withoutStates.Contains(":"))
                {
                    indexOfSchema = withoutStates.IndexOf(':');
                    withoutSchema = withoutStates.Substring(indexOfSchema + 1);
                }

                string schemaName = withoutStates.Substring(0, indexOfSchema);

                // A '.' at index 0 does not count as versioned, so such a name is added unchanged.
                bool isVersioned = (schemaName.IndexOf('.') > 0);
                if(isVersioned)
                    {
                    // A versioned name is added only when asked for; the name cut at the first '.'
                    // is always added after it. "S.01" gives ["S.01","S"] or ["S"].
                    if (includeVersionedSchemaName)
                        {
                        fileNames.Add(schemaName);
                        }
                    }
                else
                    {
                    fileNames.Add(schemaName);
                    }

                // If the schema is versioned or aliased with '.', add it again without version or alias
                    if (schemaName.IndexOf('.') > 0)
                        {
                        string nonVersionedOrAliasedSchemaName = schemaName.Substring(0, schemaName.IndexOf('.'));
                        fileNames.Add(nonVersionedOrAliasedSchemaName);
                        }

                return fileNames;
            }

        private static string ParseClass(string withoutSchamaAndStates, out string withoutClass)
            {
                // Remove class name from the string:
                int indexOfClass = withoutSchamaAndStates.Length;
                // Everything before "--" is the class; the rest, still starting with "--", is
                // handed to ParseProperty. "C--P" gives "C" and "--P".
                if (withoutSchamaAndStates.Contains("--"))
                    {
                    indexOfClass = withoutSchamaAndStates.IndexOf("--", StringComparison.Ordinal);
                    }
                withoutClass = withoutSchamaAndStates.Substring(indexOfClass);
                return withoutSchamaAndStates.Substring(0, indexOfClass);
            }

        private static string ParseProperty(string withoutSchamaClassAndStates)
            {
                // Find the property name in the string:
                int indexOfProperty = withoutSchamaClassAndStates.IndexOf("--", StringComparison.Ordinal);

                // If the property name was found, return it:
                if (-1 != indexOfProperty)
                    return withoutSchamaClassAndStates.Substring(indexOfProperty + 2);

                // No "--" means there is no property part.
                return "";
            }
        private static void ExtractComponentsFromImageId(ImageKey imageKey, out IList<string> schemaNames, out string className, out string propertyName, out IList<string> stateCombinations, bool includeVersionedSchemaName)
            {                
                string imageIdWithOutStates;
                // The states are split off first so that ':' and "--" inside a state cannot shift
                // the schema, class or property boundaries.
                string [] states = ParseStates(imageKey.ID, out imageIdWithOutStates);

                // Compute the state combinations:
                stateCombinations = ImageMonikerUtils.GetStateCombinations(states, '+');

                string imageIdNoSchemaNoStates;
                schemaNames = ParseSchema(imageIdWithOutStates, out imageIdNoSchemaNoStates, includeVersionedSchemaName);

                string propertyNoClass;
                className = ParseClass(imageIdNoSchemaNoStates, out propertyNoClass);
                propertyName = ParseProperty(propertyNoClass);
                }

        private static void ExtractComponentsFromImageId(ImageKey imageKey, out string imageIdWithOutStates, out IList<string> stateCombinations)
            {
            // Only strips states; the remaining ID is used whole as the image name, with no schema
            // or class split.
            string[] states = ParseStates(imageKey.ID, out imageIdWithOutStates);

            // Compute the state combinations:
            stateCombinations = ImageMonikerUtils.GetStateCombinations(states, '+');
            }

        private static IList<string> ParseSchemaImageMoniker(ImageKey imageKey)
            {                
                // Adds the states combinations to all possible combination of the schema names
                IList<string> schemaNames;
                string className;
                string propertyName;
                IList<string> stateCombinations;
                ExtractComponentsFromImageId(imageKey, out schemaNames, out className, out propertyName, out stateCombinations, true);

                IList<string> fileNameCollection = new List<string>();

                foreach (string schemaName in schemaNames)
                {
                    // Include states in the search for a schema image
                    AddToCollectionWithCombinations(fileNameCollection, schemaName, className, propertyName, stateCombinations);
                    // The bare schema name goes after its state variants so that names with states
                    // are tried first, and it is added only once.
                    if (false == fileNameCollection.Contains(schemaName))
                        fileNameCollection.Add(schemaName);
                }

                return fileNameCollection;
            }

        private static IList<string> ParseClassImageMoniker(ImageKey imageKey)
            {                
                // Adds the states combinations to all possible combination of the schema + class names
                IList<string> schemaNames;
                string className;
                string propertyName;
                IList<string> stateCombinations;
                ExtractComponentsFromImageId(imageKey, out schemaNames, out className, out propertyName, out stateCombinations, false);

                IList<string> fileNameCollection = new List<string>();

                // The empty schema entry adds class-only names such as "C+A" after every
                // schema-qualified name.
                schemaNames.Add("");
                foreach (string schemaName in schemaNames)
                    {
                    AddToCollectionWithCombinations(fileNameCollection, schemaName, className, propertyName, stateCombinations);

                    // Include schema + class names based on ECClassImages
                    if (!String.IsNullOrEmpty(schemaName) && !String.IsNullOrEmpty(className))
                        {
                        // "S-C" is added again after its state variants; duplicates are possible
                        // and are left in.
                        fileNameCollection.Add(schemaName + "-" + className);
                        }
                    }
                    // The bare class name comes last, as the least specific candidate.
                    if (!String.IsNullOrEmpty(className) && !fileNameCollection.Contains(className))
                        {
                        fileNameCollection.Add(className);
                        }

                return fileNameCollection;
                }

        private static IList<string> ParsePropertyImageMoniker(ImageKey imageKey)
            {                
                // Adds the states combinations to all possible combination of the schema + class + property names
                IList<string> schemaNames;
                string className;
                string propertyName;
                IList<string> stateCombinations;
                ExtractComponentsFromImageId(imageKey, out schemaNames, out className, out propertyName, out stateCombinations, false);

                IList<string> fileNameCollection = new List<string>();

                foreach (string schemaName in schemaNames)
                {
                    AddToCollectionWithCombinations(fileNameCollection, schemaName, className, propertyName, stateCombinations);

                    // Include schema + property names
                    if (!String.IsNullOrEmpty(className))
                    {
                        // Look for the property image without the class
                        AddToCollectionWithCombinations(fileNameCollection, schemaName, "", propertyName, stateCombinations);
                        }

                    // Include schema + property names
                    if (!String.IsNullOrEmpty(schemaName) && !String.IsNullOrEmpty(propertyName))
                    {
                        fileNameCollection.Add(schemaName + "--" + propertyName);
                    }
                }

                if (!String.IsNullOrEmpty(propertyName))
                {
                    // Last come names with only the property, with states first and then the bare
                    // property.
                    AddToCollectionWithCombinations(fileNameCollection, "", "", propertyName, stateCombinations);

                    fileNameCollection.Add(propertyName);
                }


                return fileNameCollection;
                }

        private static IList<string> ParseSearchResultsImageMoniker(ImageKey imageKey)
            {
            IList<string> imageNames = new List<string>();

            IList<string> imageNamesWithState;
            string imageName;
            ExtractComponentsFromImageId(imageKey, out imageName, out imageNamesWithState);
  
            // State combinations go first so more specific names are tried before the plain name.
            // "R+A" gives "R+A" and then "R".
            for(int i = 0; i < imageNamesWithState.Count; i++)
                {
                    // Create add the parsed file names for all the states combinations
                imageNames.Add(imageName + "+" + imageNamesWithState[i]);
                    }

            imageNames.Add(imageName);
            return imageNames;
            }

        private static IList<string> ParseECRepositoryImageMoniker(ImageKey imageKey)
            {
            IList<string> imageNames = new List<string>();

            IList<string> imageNamesWithState;
            string imageName;
            ExtractComponentsFromImageId(imageKey, out imageName, out imageNamesWithState);

            for (int i = 0; i < imageNamesWithState.Count; i++)
                {
                // Create add the parsed file names for all the states combinations
                imageNames.Add(imageName + "+" + imageNamesWithState[i]);
                }
                
            imageNames.Add(imageName);
            return imageNames;
            }

        private static void AddToCollectionWithCombinations(IList<string> collectionToAppend, string schemaName,
            string className, string propertyName, IList<string> states)
            {
                // Joins parts as schema-class--property, leaving out a separator when the part
                // before it is empty: ("S","C","P") gives "S-C--P", ("","C","") gives "C",
                // ("","","P") gives "P".
                string fileName = "";
                if (!String.IsNullOrEmpty(schemaName))
                {
                    fileName = schemaName;
                }

                if (!String.IsNullOrEmpty(className))
                {
                    if (!String.IsNullOrEmpty(schemaName))
                    {
                        fileName += "-";
                    }
                    fileName += className;

                }

                if (!String.IsNullOrEmpty(propertyName))
                {
                    if (!String.IsNullOrEmpty(schemaName) || !String.IsNullOrEmpty(className))
                    {
                        fileName += "--" + propertyName;
                    }
                    else
                    {
                        fileName += propertyName;
                    }
                }

                // Will return all images that satisfy the criteria
                for (int i = 0; i < states.Count; ++i)
                    {
                    // Create add the parsed file names for all the states combinations
                    collectionToAppend.Add(fileName + "+" + states[i]);
                    }

                // Include schema + class + property names based on ECPropertyImages - DO NOT INCLUDE EMPTY ID ECPropertyImages
            if (!String.IsNullOrEmpty(className) && !String.IsNullOrEmpty(propertyName))
                {
                // Built from the raw schema name, so an empty schema gives "-C--P".
                collectionToAppend.Add(schemaName + "-" + className + "--" + propertyName);
                }
            }

        /// <summary>
        /// Tries to get a cached image
        /// </summary>
        /// <param name="cachedImageKey">The cached image key.</param>
        /// <param name="cachedImage">The cached image.</param>
        /// <param name="extendedParameters">The extended parameters used for bypassing/caching images</param>
        /// <returns>true if the image was found</returns>
        protected bool TryGetCachedImage(ImageKey cachedImageKey, out ECImage cachedImage, IExtendedParameters extendedParameters)
            {
            // When bypassing, lookup always misses even if an entry exists.
            if (IsBypassingCache(extendedParameters))
                {
                cachedImage = null;
                return false;
                }
            string imageKeysCacheKey = GetCacheKey(cachedImageKey);
            return m_imageCache.TryGetValue(imageKeysCacheKey, out cachedImage);
            }

        /// <summary>
        /// Caches an image under its image key
        /// </summary>
        /// <param name="cachedImageKey">The cached image key.</param>
        /// <param name="imageToCache">The image to cache.</param>
        /// <param name="extendedParameters">The extended parameters used for bypassing/caching images</param>
        protected void CacheECImage(ImageKey cachedImageKey, ECImage imageToCache, IExtendedParameters extendedParameters)
            {
            // When bypassing, the image is not stored either, so a bypassed call never changes the
            // cache.
            if (IsBypassingCache(extendedParameters))
                {
                return;
                }
            string imageKeysCacheKey = GetCacheKey(cachedImageKey);
            // A second image for the same key replaces the first rather than throwing.
            if (m_imageCache.ContainsKey(imageKeysCacheKey))
                m_imageCache[imageKeysCacheKey] = imageToCache;
            else
                m_imageCache.Add(imageKeysCacheKey, imageToCache);
            }

        /// <summary>
        /// Clears the cache
        /// </summary>
        protected void ClearCache()
            {
            // The cache is set in the constructor; the null check matters only if this runs before
            // that.
            if (null != m_imageCache)
                m_imageCache.Clear();
            }

        /// <summary>
        /// Gets the cache key to use on the PresentationProvider level
        /// </summary>
        /// <param name="cachedImageKey">The cached image key.</param>
        /// <returns>the cache key</returns>
        private static string GetCacheKey(ImageKey cachedImageKey)
            {
            // Includes size, so one image ID at two sizes is cached twice: Type "T", ID "I", 16x32
            // gives "T_I_32_16" (height first).
            return cachedImageKey.Type
                + "_" + cachedImageKey.ID
                + "_" + cachedImageKey.Size.Height
                + "_" + cachedImageKey.Size.Width;

            }

        /// <summary>
        /// Creates the file names for the asked <see cref="IECInstance"/>.
        /// </summary>
        /// <param name="imageKey">The image key</param>
        /// <returns>A list of candidate images</returns>
        private static IList<string> ParseInstanceImageMoniker(ImageKey imageKey)
            {               
                // parse the image moniker the same as class, because there is no instance specific part in it
                return ParseClassImageMoniker(imageKey);
            }

        /// <summary>
        /// Determines whether the caller is bypassing the cache or not according to the <see cref="IExtendedParameters"/>
        /// </summary>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>true if there is a hint for bypasing the cache, false otherwise</returns>
        private static bool IsBypassingCache(IExtendedParameters extendedParameters)
            {
            bool hintedBypass = false;
            if (null != extendedParameters && extendedParameters.ContainsKey("BypassImageCaching"))
                {
                // The value must be a boolean; any other value type makes this cast throw.
                hintedBypass = (bool)extendedParameters["BypassImageCaching"];
                }
           return hintedBypass;
            }

        }
    }
