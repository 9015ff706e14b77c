using System;
using System.Collections.Generic;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.ECSystem.Instances;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Utility;
using Bentley.ECSystem.Repository;
using System.Drawing;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Image
{
    /// <summary>
    /// Provides Image and Classification Serives for ECPlugins.
    /// <para>
    /// Presentation will find the best Image for any given state of an ECObject.  The "three P's" - 
    /// plugin providers, property (pivot) values, and property groups (repeating qualifier values) are tried in
    /// sequence for the best image. A suggested image name is provided for each state and tried as appropriate.
    /// </para>
    /// Suggested image naming convention is as follows: &lt;schemaName&gt;-&lt;ClassName&gt;--&lt;PropertyName&gt;[+PropertyValueName][+PropertyOrGroupName][+PropertyGroupValueName].&lt;Extension&gt;
    /// Includes only non-Null name combinations as valid values in the filename:
    /// Hierarchically the following are all valid values:
    /// - class image moniker string: "DgnModelDomain-DgnModel"
    /// - property image moniker string:"DgnModelDomain-DgnModelRef--Description"
    /// - property value image moniker string: "DgnModelDomain-DgnModelRef--Description+myValue"
    /// 
    ///  <para>
    /// An ECPluginProvider should inherit from this base class to provide integration with Presentation's caching warehouse<br/> 
    /// of Image and Classification groupings.<br/> 
    /// This implementation will search the scope of ECClassHierarchy<br/> 
    /// and will try to find a decreasingly strict key for the classification of an Instance.<br/>
    /// <br/>An ECPlugin "should" support images and "classifications" for all ECClasses in the plugin's ECSchema.<br/>
    /// The HTML of a Presentation windows expects that ECClasses will be classified with reasonable granularity.<br/>
    /// <br/>Override:<br/>
    /// GetClassificationKeysFromClass<br/>
    /// TryToGetClassificationFromInstance or<br/>
    /// Initialize<br/>
    ///</para>
    /// <para>
    /// State and group names of an image should always be prefixed with a plus '+'.
    /// The Override ParseClassificationMoniker will do better just to give the whole "candidate classification name" plus the state value
    ///  ie, "ElementGeometry+OutsideDomain" This overriden method is inherantly extensible.
    /// </para>
    /// <para>The default naming convention for a classification and ECClass is SchemaName-ClassName ie. "Container-ChildClass1"</para>
    /// <para>The default naming convention for a property classification and property value is SchemaName-ClassName--PropertyName</para>
    /// </summary>
    public abstract class BaseImageProvider : ImageProvider
        {
        #region public properties
        /// <summary>
        /// Creates new BaseImageProvider
        /// </summary>
        public BaseImageProvider()
            {
            // The cache belongs to each provider instance and has no size limit; entries go only
            // through ClearCache or replacement.
            m_imageCache = new Dictionary<string, ECImage>();
            }
        /// <summary>
        /// Determines if the specified image moniker type is supported.
        /// </summary>
        /// <param name="imageMonikerType">the specified image moniker type.</param>
        public bool IsImageMonikerTypeSupported (string imageMonikerType)
            {
            // Builds a fresh list on every call, so each check allocates; comparison is
            // case-sensitive.
            return SupportedImageMonikerTyeps.Contains (imageMonikerType);
            }

        /// <summary>
        /// A List of supported ImageMoniker types
        /// </summary>
        public List<string> SupportedImageMonikerTyeps
            {
            // Returns a new list each time, so callers changing it do not alter later results.
            get
                {
                List<string> supportedImageMonikerTyeps = new List<string>();
                supportedImageMonikerTyeps.Add ("ECSchemaImage");
                supportedImageMonikerTyeps.Add ("ECClassImage");
                supportedImageMonikerTyeps.Add ("ECRelationshipClassImage");
                supportedImageMonikerTyeps.Add ("ECInstanceImage");
                supportedImageMonikerTyeps.Add ("ECPropertyImage");
                supportedImageMonikerTyeps.Add ("ECLiteralImage");
                supportedImageMonikerTyeps.Add ("ECRepositoryImage");
                return supportedImageMonikerTyeps;
                }
            }

        /// <summary>
        /// Gets the candidate image names for the specified ImageKey, the most specific names first.
        /// An ImageKey of an unsupported type is logged and yields an empty list.
        /// </summary>
        /// <param name="imageKey">The ImageKey to parse.</param>
        public IList<string> GetCandidateImageNames (ImageKey imageKey)
            {
            IList<string> candidateNames = new List<string>();
            // Each parser returns candidates from most to least specific, and callers try them in
            // that order.
            switch (imageKey.Type)
                {
                case "ECSchemaImage":
                    return ParseSchemaImageMoniker (imageKey);
                case "ECClassImage":
                    return ParseClassImageMoniker (imageKey);
                case "ECRelationshipClassImage":
                    return ParseClassImageMoniker (imageKey);
                case "ECInstanceImage":
                    return ParseInstanceImageMoniker (imageKey);
                case "ECPropertyImage":
                    return ParsePropertyImageMoniker (imageKey);
                case "ECRepositoryImage":
                    return ParseECRepositoryImageMoniker (imageKey);
                case "ECLiteralImage":
                    // A literal key is used as the image name itself, with no splitting into
                    // schema, class or states.
                    candidateNames.Add (imageKey.ID);
                    return candidateNames;
                default:
                    // An unknown type gives an empty list after logging, so callers get no
                    // candidates rather than an exception.
                    string message = "The ImageKey (Type:" + imageKey.Type + ", ID:" + imageKey.ID + ") passed for parsing has invalid type";
                    Bentley.ECSystem.Logging.LoggerManager.LogErrorAndAssert (Logger.Instance, message);
                    return candidateNames;
                }
            }

        /// <summary>
        /// Everything after the first '+' is states. "S-C+a+b" gives withoutStates "S-C" and states
        /// {"a","b"}; with no '+' the states array is empty. A trailing '+' yields an empty state.
        /// </summary>
        private static string[] ParseStates (string imageId, out string withoutStates)
            {
            int statesStart = imageId.IndexOf ("+", StringComparison.Ordinal);
            if (-1 == statesStart)
                {
                // if there are no states just return what we were given
                withoutStates = imageId;
                return new string[0];
                }
            withoutStates = imageId.Substring (0, statesStart);

            string states = imageId.Substring (statesStart + 1);
            return states.Split ('+');
            }

        /// <summary>
        /// Schema ends at the first ':'; with no ':' the whole text is schema and withoutSchema is
        /// empty. "S.01:C--P" gives schema "S.01", withoutSchema "C--P".
        /// </summary>
        private static IList<string> ParseSchema (string withoutStates, out string withoutSchema, bool includeVersionedSchemaName)
            {
            IList<string> schemaNames = new List<string>();
            int pivot = withoutStates.Length;
            withoutSchema = "";
            if (withoutStates.Contains (":"))
                {
                pivot = withoutStates.IndexOf (':');
                withoutSchema = withoutStates.Substring (pivot + 1);
                }
            string schema = withoutStates.Substring (0, pivot);

            // A '.' after the first character marks a versioned name; the versioned form is kept
            // only when requested, while the part before the first '.' is always added after it.
            // "S.01" with the flag gives {"S.01","S"}, without it {"S"}.
            bool isVersioned = schema.IndexOf ('.') > 0;

            if (isVersioned)
                {
                if (includeVersionedSchemaName)
                    schemaNames.Add (schema);
                }
            else
                schemaNames.Add (schema);

            if (schema.IndexOf ('.') > 0)
                {
                string nonVersioned = schema.Substring (0, schema.IndexOf ('.'));
                schemaNames.Add (nonVersioned);
                }
            return schemaNames;
            }

        /// <summary>
        /// The class is the text before the first "--"; withoutClass keeps the "--" so
        /// ParseProperty can find it. "C--P" gives class "C", rest "--P".
        /// </summary>
        private static string ParseClass (string withoutSchamaAndStates, out string withoutClass)
            {
            int classPivot = withoutSchamaAndStates.Length;
            if (withoutSchamaAndStates.Contains ("--"))
                classPivot = withoutSchamaAndStates.IndexOf ("--", StringComparison.Ordinal);

            withoutClass = withoutSchamaAndStates.Substring (classPivot);
            return withoutSchamaAndStates.Substring (0, classPivot);
            }
        /// <summary>
        /// Returns what follows the first "--", or an empty string when there is none.
        /// </summary>
        private static string ParseProperty (string withoutSchamaClassAndStates)
            {
            int propertyStart = withoutSchamaClassAndStates.IndexOf ("--", StringComparison.Ordinal);
            if (propertyStart >= 0)
                {
                return withoutSchamaClassAndStates.Substring (propertyStart + 2);
                }

            return "";
            }

        #endregion

        #region private static methods

        /// <summary>
        /// Order matters: states are cut first so a '.' or ':' inside a state value cannot be read
        /// as part of the schema.
        /// </summary>
        private static void ExtractComponentsFromImageId (ImageKey imageKey, out IList<string> schemaNames, out string className, out string propertyName, out IList<string> stateCombinations, bool includeVersionedSchemaName)
            {
            string withoutStates;
            string[] states = ParseStates (imageKey.ID, out withoutStates);
            stateCombinations = ImageMonikerUtils.GetStateCombinations (states, '+');

            string withoutSchema;
            schemaNames = ParseSchema (withoutStates, out withoutSchema, includeVersionedSchemaName);

            string withoutClass;
            className = ParseClass (withoutSchema, out withoutClass);

            propertyName = ParseProperty (withoutClass);
            }
        /// <summary>
        /// Variant for keys with no schema, class or property structure; only the states are split
        /// off.
        /// </summary>
        private static void ExtractComponentsFromImageId (ImageKey imageKey, out string imageIdWithoutStates, out IList<string> stateCombinations)
            {
            string withoutStates;
            string[] states = ParseStates (imageKey.ID, out withoutStates);
            stateCombinations = ImageMonikerUtils.GetStateCombinations (states, '+');
            imageIdWithoutStates = withoutStates;
            }

        // candidate Image Name for ECSchema
        // Also chews and explodes the ImageKey into a list of the suitable candidate names for ECSchema Images
        private static IList<string> ParseSchemaImageMoniker (ImageKey imageKey)
            {
            // In the case of an ECSchema that is versioned: "MyCompany.exampleSchema, Version=00.01.02.03a
            //  Our first order of business would be to look for an ECSchemaImage with the full versioned name.

            // For example if
            //     the ImageMoniker is "ECSchemaImage:MyCompany.ECExamplePompousSchemaName,Version=00.01.02.03a",
            //     then first we would look for "MyCompany.ECExamplePompousSchemaName,Version=00.01.02.03a.jpg"
            //         then find nothing
            //     then we would look for "MyCompany.ECExamplePompousSchemaName.jpg" (TRIMMED REFERENCEABLE NAME)
            //         then might find what we are after.
            IList<string> schemaNames;
            // Versioned names come first so the exact versioned image wins over the trimmed name.
            string className;
            string propertyName;
            IList<string> stateCombinations;

            ExtractComponentsFromImageId (imageKey, out schemaNames, out className, out propertyName, out stateCombinations, true);

            IList<string> results = new List<string>();
            foreach (string aSchemaName in schemaNames)
                {
                AddToCollectionWithCombinations (results, aSchemaName, className, propertyName, stateCombinations);
                // The bare schema name is added after its state forms and only once, since
                // AddToCollectionWithCombinations may already have produced it.
                if (false == results.Contains (aSchemaName))
                    {
                    results.Add (aSchemaName);
                    }
                }
            return results;
            }

        /// <summary>
        /// Class and instance keys leave out the versioned schema name; an empty schema is appended
        /// so class-only candidates follow the schema-qualified ones.
        /// </summary>
        private static IList<string> ParseClassImageMoniker (ImageKey imageKey)
            {
            IList<string> schemaNames;
            string className;
            string propertyName;
            IList<string> stateCombinations;

            ExtractComponentsFromImageId (imageKey, out schemaNames, out className, out propertyName, out stateCombinations, false);

            IList<string> results = new List<string>();

            schemaNames.Add ("");  // append a schemaless candidate before we start.
            foreach (string aSchemaName in schemaNames)
                {
                // schemaName; className; class+state
                AddToCollectionWithCombinations (results, aSchemaName, className, propertyName, stateCombinations);
                // "S-C" appears after its stated forms, giving for "S:C+x" the order "S-C+x",
                // "S-C", "C+x", then "C" added once at the end.
                if (false == string.IsNullOrEmpty (aSchemaName) && false == string.IsNullOrEmpty (className))
                    {
                    results.Add (aSchemaName + "-" + className);
                    }
                }

            // class 
            if (false == string.IsNullOrEmpty (className) && false == results.Contains (className))
                {
                results.Add (className);
                }

            return results;
            }
        /// <summary>
        /// Candidates widen from schema-class-property to schema-property to property alone;
        /// duplicates are possible because no Contains check is made here except implicitly.
        /// </summary>
        private static IList<string> ParsePropertyImageMoniker (ImageKey imageKey)
            {
            IList<string> schemaNames;
            string className;
            string propertyName;
            IList<string> stateCombinations;

            ExtractComponentsFromImageId (imageKey, out schemaNames, out className, out propertyName, out stateCombinations, false);

            IList<string> results = new List<string>();

            foreach (string aSchemaName in schemaNames)
                {
                // class--state
                AddToCollectionWithCombinations (results, aSchemaName, className, propertyName, stateCombinations);

                if (false == string.IsNullOrEmpty (className))
                    {
                    // Unspecific.
                    AddToCollectionWithCombinations (results, aSchemaName, "", propertyName, stateCombinations);
                    }
                if (false == string.IsNullOrEmpty (aSchemaName) && false == string.IsNullOrEmpty (propertyName))
                    {
                    // The schema-only form uses "--", for example "S--P", matching the property
                    // naming convention.
                    results.Add (aSchemaName + "--" + propertyName);
                    }
                }
            if (false == string.IsNullOrEmpty (propertyName))
                {
                // Completely unspecific.
                AddToCollectionWithCombinations (results, "", "", propertyName, stateCombinations);
                results.Add (propertyName);
                }
            return results;
            }
        /// <summary>
        /// Repository keys keep their whole text apart from states: "R+a" yields "R+a" then "R",
        /// assuming GetStateCombinations returns "a" for that input.
        /// </summary>
        private static IList<string> ParseECRepositoryImageMoniker (ImageKey imageKey)
            {
            IList<string> results = new List<string>();
            IList<string> stateCombinations;
            string withoutStates;
            ExtractComponentsFromImageId (imageKey, out withoutStates, out stateCombinations);
            for (int i = 0; i < stateCombinations.Count; i++)
                {
                results.Add (withoutStates + "+" + stateCombinations[i]);
                }
            results.Add (withoutStates);
            return results;
            }
        /// <summary>
        /// Builds "schema-class--property" from the non-empty parts and adds one entry per state;
        /// with no states only the unstated full name below may be added.
        /// </summary>
        private static void AddToCollectionWithCombinations (IList<string> collectionToAppend, string schemaName, string className, string propertyName, IList<string> states)
            {
            string imageName = "";
            if (false == string.IsNullOrEmpty (schemaName))
                {
                imageName = schemaName;
                }
            if (false == string.IsNullOrEmpty (className))
                {
                if (false == string.IsNullOrEmpty (schemaName))
                    imageName += "-";
                imageName += className;
                }

            if (false == string.IsNullOrEmpty (propertyName))
                {
                if (false == string.IsNullOrEmpty (schemaName) || false == string.IsNullOrEmpty (className))
                    imageName += "--" + propertyName;
                else
                    imageName += propertyName;

                }
            for (int i = 0; i < states.Count; i++)
                {
                collectionToAppend.Add (imageName + "+" + states[i]);
                }

            // Always add a non-stated version for search.
            if (false == string.IsNullOrEmpty (className) && false == string.IsNullOrEmpty (propertyName))
                {
                // Added only when both class and property are set; with an empty schema this
                // produces "-C--P", with a leading dash.
                collectionToAppend.Add (schemaName + "-" + className + "--" + propertyName);
                }
            }
        #endregion


        #region protected methods

        /// <summary>
        /// Gets a Cached Image.
        /// Set extendedParameter "BypassImageCaching" and if the value is true it does not search the cache.
        /// </summary>
        /// <param name="cachedImageKey">The ImageKey.</param>
        /// <param name="cachedImage"> The image of ECImage.</param>
        /// <param name="extendedParameters"> The extendedParameters of IExtendedParameters.</param>
        protected bool TryGetCachedImage (ImageKey cachedImageKey, out ECImage cachedImage, IExtendedParameters extendedParameters)
            {
            // Bypass is read from the "BypassImageCaching" parameter; when set, lookup is skipped
            // and the out value is null.
            if (IsBypassingCache (extendedParameters))
                {
                cachedImage = null;
                return false;
                }
            string cacheKey = GetCacheKey (cachedImageKey);
            return m_imageCache.TryGetValue (cacheKey, out cachedImage);
            }
        /// <summary>
        /// The extendedParameters can bypass cache.
        /// </summary>
        /// <param name="cachedImageKey">The ImageKey.</param>
        /// <param name="imageToCache"> The image to cache of ECImage.</param>
        /// <param name="extendedParameters"> Parameters of IExtendedParameters.</param>
        protected void CacheECImage (ImageKey cachedImageKey, ECImage imageToCache, IExtendedParameters extendedParameters)
            {
            // -Check the parameters passed.
            // -Cache the image.
            if (IsBypassingCache (extendedParameters))
                return;
            // Replaces an existing entry so the newest image for the key wins; the dictionary is
            // not locked, so concurrent callers need outside synchronization.
            string cacheKey = GetCacheKey (cachedImageKey);
            if (m_imageCache.ContainsKey (cacheKey))
                m_imageCache[cacheKey] = imageToCache;
            else
                m_imageCache.Add (cacheKey, imageToCache);

            }
        /// <summary>
        /// Clears the ImageCache.
        /// </summary>
        protected void ClearCache()
            {
            if (null != m_imageCache)
                {
                m_imageCache.Clear();
                }
            }

        /// <summary>
        /// Size is part of the key, so the same image at 16x16 and 32x32 is cached twice, e.g.
        /// "ECClassImage_S:C_16_16".
        /// </summary>
        private static string GetCacheKey (ImageKey cachedImageKey)
            {
            return cachedImageKey.Type + "_" + cachedImageKey.ID + "_" + cachedImageKey.Size.Height + "_" + cachedImageKey.Size.Width;
            }
        /// <summary>
        /// Parse the key of an image for an instance.
        /// </summary>
        /// <param name="imageKey"> The ImageKey to pass.</param>
        private static IList<string> ParseInstanceImageMoniker (ImageKey imageKey)
            {
            return ParseClassImageMoniker (imageKey);
            }
        /// <summary>
        /// A missing or null parameter set means no bypass; a value that is not a bool throws
        /// InvalidCastException on the cast.
        /// </summary>
        private static bool IsBypassingCache (IExtendedParameters extendedParameters)
            {
            bool bypassedCache = false;
            if (null != extendedParameters && extendedParameters.ContainsKey ("BypassImageCaching"))
                {
                bypassedCache = (bool) extendedParameters["BypassImageCaching"];
                }
            return bypassedCache;
            }

        #endregion
        #region private members
        private Dictionary<string, ECImage> m_imageCache;
        #endregion


        }
}
