using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;

// Compares two models object by object (matched by id) and property by property, for the API's
// test comparison; written from its callers (IsmApi.Test_CompareModels, IsmTestResult.Comparison).
namespace Bentley.Structural.Ism.ApiImp
    {
    internal static class IsmModelComparer
        {
        /// <summary>What a side shows for an object or value that it lacks.</summary>
        public const string NullDescription = "<null>";

        public static IsmTestResult CompareModels (string testName, IsmModel expectedModel, IsmModel actualModel)
            {
            var root = new IsmTestResultBranch (testName);
            Dictionary<string, IsmObject> expected = expectedModel.GetObjects ().ToDictionary (o => o.Id);
            Dictionary<string, IsmObject> actual = actualModel.GetObjects ().ToDictionary (o => o.Id);
            foreach (string id in expected.Keys.Union (actual.Keys))
                {
                IsmObject e, a;
                expected.TryGetValue (id, out e);
                actual.TryGetValue (id, out a);
                if (null == e || null == a)
                    {
                    root.AddTestResultLeaf (id, false, Describe (e), Describe (a));
                    continue;
                    }
                var branch = root.AddTestResultBranch (id);
                Dictionary<string, string> ev = Values (e.EcInstance), av = Values (a.EcInstance);
                foreach (string name in ev.Keys.Union (av.Keys))
                    {
                    string x = ev.ContainsKey (name) ? ev[name] : NullDescription;
                    string y = av.ContainsKey (name) ? av[name] : NullDescription;
                    branch.AddTestResultLeaf (name, x == y, x, y);
                    }
                }
            return root;
            }

        static string Describe (IsmObject o)
            {
            return null == o ? NullDescription : o.EcInstance.ClassDefinition.Name;
            }

        static Dictionary<string, string> Values (IECInstance instance)
            {
            var values = new Dictionary<string, string> ();
            foreach (IECPropertyValue value in instance)
                values[value.AccessString] = value.IsNull ? NullDescription : value.XmlStringValue;
            return values;
            }
        }
    }
