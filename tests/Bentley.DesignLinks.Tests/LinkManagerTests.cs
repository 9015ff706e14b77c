using System;
using System.Collections;
using System.IO;
using Bentley.DesignLinks;
using Bentley.DgnPlatform.Store;
using Xunit;

namespace Bentley.DesignLinks.Tests
{
    /// <summary>Design links as the host's programs use them: through the manager of DesignLinks.GetManager().</summary>
    public class LinkManagerTests
    {
        static readonly string s_bin = Path.GetDirectoryName(typeof(LinkManagerTests).Assembly.Location);

        /// <summary>A fresh copy of the example design file under a new folder, as the named file.</summary>
        static string CopyOfSite(string dir, string name)
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.Copy(Path.Combine(s_bin, "site.dgn"), path, true);
            return path;
        }

        [Fact]
        public void AFileLinkIsKeptInTheDesignFileAndListedWhenItIsReopened()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dl-" + Guid.NewGuid().ToString("N"));
            string site = CopyOfSite(dir, "site.dgn");
            string plan = CopyOfSite(dir, "plan.dgn");
            ILinkManager manager = DesignLinks.GetManager();

            ILinkTree tree = manager.ReadLinkTree(manager.CreateProjectTreeSpec("Drawings", site), true);
            ILinkTreeLeaf leaf = manager.CreateLink(DesignLinks.LINK_TYPEKEY_File);
            tree.GetRoot().AddChild(leaf, -1);
            leaf.SetName("Plan");
            ((IFileLink)leaf.GetLink()).SetPath(plan);
            Assert.Equal(0, manager.WriteLinkTree(tree));

            DesignFileData.Open(site).Close();
            ArrayList specs = manager.ListProjectTrees(site);
            Assert.Equal(new[] { "Drawings" }, Array.ConvertAll(specs.ToArray(), s => ((ILinkTreeSpec)s).GetTreeName()));
            ILinkTree read = manager.ReadLinkTree((ILinkTreeSpec)specs[0], false);
            Assert.Equal(1, read.GetRoot().GetChildCount());
            ILinkTreeLeaf readLeaf = (ILinkTreeLeaf)read.GetRoot().GetChild(0);
            Assert.Equal("Plan", readLeaf.GetName());
            IFileLink link = (IFileLink)readLeaf.GetLink();
            Assert.Equal(Path.GetFullPath(plan), link.GetPath());
            Assert.True(link.IsTargetValid());
        }

        [Fact]
        public void ATreeWhoseLinksAreNotYetSetIsCopied()
        {
            string site = CopyOfSite(Path.Combine(Path.GetTempPath(), "dl-" + Guid.NewGuid().ToString("N")), "site.dgn");
            ILinkManager manager = DesignLinks.GetManager();
            ILinkTree tree = manager.ReadLinkTree(manager.CreateProjectTreeSpec("Drawings", site), true);
            foreach (string kind in new[] { DesignLinks.LINK_TYPEKEY_URLLink, DesignLinks.LINK_TYPEKEY_LinkLinkSet })
            {
                ILinkTreeLeaf leaf = manager.CreateLink(kind);
                tree.GetRoot().AddChild(leaf, -1);
                leaf.SetName(kind);
                leaf.AddUserData(manager.CreateStringUserData(1, null));
            }
            ILinkTreeBranch prints = manager.CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_PrintFolder);
            tree.GetRoot().AddChild(prints, -1);
            prints.SetName("Prints");

            ILinkTreeBranch copy = tree.GetRoot().DeepCopy(tree.GetTreeSpec());
            Assert.Equal(3, copy.GetChildCount());
            Assert.Null(((IURLLink)((ILinkTreeLeaf)copy.GetChild(0)).GetLink()).GetAddress());
            Assert.IsAssignableFrom<IPrintLinkFolder>(((ILinkTreeBranch)copy.GetChild(2)).GetLinkSet());
            Assert.Equal(DesignLinks.ECCLASS_LinkTreeBranch, tree.GetRoot().ToMonikerECInstance().ClassDefinition.Name);
        }

        [Fact]
        public void APlotModelLinkStoresTheModelNameItIsGiven()
        {
            ILinkTreeLeaf leaf = DesignLinks.GetManager().CreateLink(DesignLinks.LINK_TYPEKEY_PlotModel);
            IPlotModelLink link = (IPlotModelLink)leaf.GetLink();
            link.SetModelName("Sheet 1");
            Assert.Equal("Sheet 1", link.ToECInstance()["ModelName"].StringValue);
        }

        [Fact]
        public void AReadOnlyFileAndAnUnknownLinkKindAreRefused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dl-" + Guid.NewGuid().ToString("N"));
            string site = CopyOfSite(dir, "locked.dgn");
            File.SetAttributes(site, FileAttributes.ReadOnly);
            ILinkManager manager = DesignLinks.GetManager();

            Assert.Null(manager.CreateLink("NoSuchLink"));
            Assert.Null(manager.ReadLinkTree(manager.CreateProjectTreeSpec("Drawings", Path.Combine(dir, "missing.dgn")), true));
            ILinkTree tree = manager.ReadLinkTree(manager.CreateProjectTreeSpec("Drawings", site), true);
            tree.GetRoot().AddChild(manager.CreateLink(DesignLinks.LINK_TYPEKEY_URLLink), -1);
            Assert.NotEqual(0, manager.WriteLinkTree(tree));
            Assert.Null(manager.ListProjectTrees(site));
        }
    }
}
