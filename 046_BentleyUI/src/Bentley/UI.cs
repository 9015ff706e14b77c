/*
 * Builds WinForms windows from a registry of named logical forms, each holding child forms and
 * wrapped controls, and arranges them with pluggable layout managers. FormManager is a lazily
 * created singleton that owns the list of registered forms and a list of named layout managers; it
 * registers six on first access and makes the vertical split tiler the default. A GuiForm builds
 * its WinForms control only when first asked for it: a Form from the supplied creator when it has
 * no parent, otherwise a Panel. GuiForm.DoLayout lays out children depth-first and then hands the
 * form to its layout manager, which clears the form's control and refills it with tabs, group
 * panels or docked tiles. A top-level Form runs this layout from its Load event, and disposing any
 * built control calls Release, which unregisters the form from its manager.
 */
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System;
using Bentley.UI.Controls.WinForms.GroupPanel;
using System.Runtime.InteropServices;

namespace Bentley
{
    namespace UI
    {

        namespace Controls
        {
            namespace WinForms
            {
                /// <summary>
                /// Win32-style rectangle stored as edges rather than size; sequential layout keeps
                /// the four ints in declaration order so it can be marshalled to native code that
                /// expects left, top, right, bottom.
                /// </summary>
                [StructLayout(LayoutKind.Sequential), Serializable]
                public struct RECT
                {
                    public int left;
                    public int top;
                    public int right;
                    public int bottom;

                    public RECT(int left, int top, int right, int bottom)
                    {
                        this.left = left;
                        this.top = top;
                        this.right = right;
                        this.bottom = bottom;
                    }

                    public static RECT FromRectangle(Rectangle rect)
                    {
                        return new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
                    }

                    /// <summary>
                    /// Turns a size into edges: x 10, y 20, width 100, height 50 gives right 110
                    /// and bottom 70.
                    /// </summary>
                    public static RECT FromXYWH(int x, int y, int width, int height)
                    {
                        return new RECT(x, y, x + width, y + height);
                    }
                    /// <summary>
                    /// Inverse of FromXYWH: width and height come back as right minus left and
                    /// bottom minus top, so edges 10, 20, 110, 70 yield a 100 by 50 rectangle at
                    /// 10, 20; a RECT whose right is below its left gives a negative width.
                    /// </summary>
                    public Rectangle ToRectangle()
                    {
                        return new Rectangle(this.left, this.top, this.right - this.left, this.bottom - this.top);
                    }
                }


                /// <summary>
                /// Registry of GuiForms and named layout managers, reachable only through Instance
                /// because the constructor is private. Both lists start null and are created on the
                /// first add, so every reader treats a null list as empty.
                /// </summary>
                public class FormManager
                {
                    private static FormManager s_formManager;

                    private FormManager()
                    {
                        m_formArray = null;
                    }

                    /// <summary>
                    /// Creates the singleton on first read and registers its layout managers in a
                    /// fixed order, so GetLayoutManager(0) is the tabbed manager and index 5 the
                    /// group-panel one. The names are what CreateForm callers pass to pick a
                    /// layout, and the fixed variants differ from the split ones only by having no
                    /// splitters. The existence check and setup run without a lock.
                    /// </summary>
                    public static FormManager Instance
                    {
                        get
                        {
                            if (null == s_formManager)
                            {
                                s_formManager = new FormManager();

                                TabbedLayoutManager tabbed = new TabbedLayoutManager("tabbed");
                                s_formManager.AddLayoutManager(tabbed);

                                TiledLayoutManager hTiled = new TiledLayoutManager("htiled");
                                hTiled.TileStyle = Tile.Horizontal;
                                hTiled.UseSplitter = true;
                                s_formManager.AddLayoutManager(hTiled);

                                TiledLayoutManager vTiled = new TiledLayoutManager("vtiled");
                                vTiled.TileStyle = Tile.Vertical;
                                vTiled.UseSplitter = true;
                                s_formManager.AddLayoutManager(vTiled);

                                TiledLayoutManager hTiledFixed = new TiledLayoutManager("htiled-fixed");
                                hTiledFixed.TileStyle = Tile.Horizontal;
                                hTiledFixed.UseSplitter = false;
                                s_formManager.AddLayoutManager(hTiledFixed);

                                TiledLayoutManager vTiledFixed = new TiledLayoutManager("vtiled-fixed");
                                vTiledFixed.TileStyle = Tile.Vertical;
                                vTiledFixed.UseSplitter = false;
                                s_formManager.AddLayoutManager(vTiledFixed);

                                // Passing false here overrides the manager's field default of
                                // true, so these group panels do not allow multiple open groups.
                                GroupPanelLayoutManager gplm = new GroupPanelLayoutManager("GroupPanelled", false);
                                s_formManager.AddLayoutManager(gplm);

                                // Set last, after registration, so an unknown or null layout name
                                // in CreateForm falls back to the vertical tiler with splitters.
                                s_formManager.DefaultLayoutManager = vTiled;
                            }

                            return s_formManager;
                        }
                    }

                    /// <summary>
                    /// Null is ignored; nothing checks for an existing entry, so the same form can
                    /// be added more than once, and CreateForm relies on this method to register
                    /// every new form.
                    /// </summary>
                    public void AddForm(GuiForm formIn)
                    {
                        if (null == formIn)
                        {
                            return;
                        }

                        if (null == m_formArray)
                        {
                            m_formArray = new ArrayList();
                        }

                        m_formArray.Add(formIn);
                    }

                    /// <summary>
                    /// ArrayList.Remove drops only the first matching entry and does nothing if the
                    /// form is absent, so a form added twice needs two calls.
                    /// </summary>
                    public void RemoveForm(GuiForm formIn)
                    {
                        if (null == formIn)
                        {
                            return;
                        }

                        if (null == m_formArray)
                        {
                            return;
                        }

                        m_formArray.Remove(formIn);
                    }

                    /// <summary>
                    /// Indexes at or past the count return null instead of throwing.
                    /// </summary>
                    public GuiForm GetForm(int indexIn)
                    {
                        if (null == m_formArray)
                        {
                            return null;
                        }

                        if (m_formArray.Count <= indexIn)
                        {
                            return null;
                        }

                        return m_formArray[indexIn] as GuiForm;
                    }

                    public int GetFormCount()
                    {
                        if (null == m_formArray)
                        {
                            return 0;
                        }

                        return m_formArray.Count;
                    }

                    /// <summary>
                    /// Linear search in registration order returning the first form whose Name
                    /// equals nameIn exactly, using case-sensitive ordinal string comparison. An
                    /// entry that is not a GuiForm stops the search and returns null rather than
                    /// being skipped.
                    /// </summary>
                    public GuiForm GetForm(string nameIn)
                    {
                        if (null == m_formArray || null == nameIn)
                        {
                            return null;
                        }

                        IEnumerator enumerator = m_formArray.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            GuiForm current = enumerator.Current as GuiForm;
                            if (null == current)
                            {
                                return null;
                            }

                            if (current.Name.Equals(nameIn))
                            {
                                return current;
                            }
                        }

                        return null;
                    }


                    /// <summary>
                    /// Looks up first and builds only on a miss, both steps using the same
                    /// normalised name, so a null or empty nameIn finds or creates the form called
                    /// default. When the form already exists, topLevelFormCreatorIn and
                    /// layoutManagerNameIn are ignored and the existing form keeps its own creator
                    /// and layout.
                    /// </summary>
                    public GuiForm GetOrCreateForm(string nameIn, ITopLevelFormCreator topLevelFormCreatorIn, string layoutManagerNameIn)
                    {
                        string name = nameIn;
                        if (null == name || name.Length <= 0)
                        {
                            name = "default";
                        }

                        GuiForm form = GetForm(name);
                        if (null == form)
                        {
                            return CreateForm(name, topLevelFormCreatorIn, layoutManagerNameIn);
                        }
                        else
                        {
                            return form;
                        }
                    }

                    /// <summary>
                    /// Always builds and registers a new form, even when one with this name exists;
                    /// GetForm(string) then keeps returning the earlier one, while GetOrCreateForm
                    /// avoids the duplicate by checking first.
                    /// </summary>
                    public GuiForm CreateForm(string nameIn, ITopLevelFormCreator topLevelFormCreatorIn, string layoutManagerNameIn)
                    {
                        string name = nameIn;
                        if (null == name || name.Length <= 0)
                        {
                            name = "default";
                        }


                        GuiForm newForm = new GuiForm(name, topLevelFormCreatorIn);
                        // This back-reference is what lets GuiForm.Release unregister the form
                        // later.
                        newForm.FormManager = this;

                        // A null or unrecognised layout name yields null here, so the form gets
                        // whatever DefaultLayoutManager is at this moment; changing the default
                        // afterwards does not affect forms already created.
                        ILayoutManager layoutManager = GetLayoutManager(layoutManagerNameIn);
                        if (null == layoutManager)
                        {
                            layoutManager = DefaultLayoutManager;
                        }
                        newForm.LayoutManager = layoutManager;

                        AddForm(newForm);
                        return newForm;
                    }


                    /// <summary>
                    /// Searches only the direct controls of each registered form, in registration
                    /// order, and returns the first name match; controls held by a child form are
                    /// found only if that child GuiForm was itself registered, as every form made
                    /// by CreateForm is.
                    /// </summary>
                    public GuiControl GetControl(string nameIn)
                    {
                        if (null == m_formArray)
                        {
                            return null;
                        }

                        IEnumerator enumerator = m_formArray.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            GuiForm form = enumerator.Current as GuiForm;
                            GuiControl control;
                            if (null != (control = form.GetControl(nameIn)))
                            {
                                return control;
                            }
                        }

                        return null;
                    }


                    // Layout Manager Management
                    public ILayoutManager DefaultLayoutManager
                    {
                        get
                        {
                            return m_defaultLayoutManager;
                        }
                        set
                        {
                            m_defaultLayoutManager = value;
                        }
                    }

                    /// <summary>
                    /// Null is ignored and duplicates are allowed; names are not checked, so a
                    /// second manager sharing an existing name is never returned by
                    /// GetLayoutManager(string).
                    /// </summary>
                    public void AddLayoutManager(ILayoutManager layoutManagerIn)
                    {
                        if (null == layoutManagerIn)
                        {
                            return;
                        }

                        if (null == m_layoutManagerArray)
                        {
                            m_layoutManagerArray = new ArrayList();
                        }

                        m_layoutManagerArray.Add(layoutManagerIn);
                    }

                    /// <summary>
                    /// Removing the current default is silently refused, so set another
                    /// DefaultLayoutManager first. Forms already using a removed manager keep their
                    /// reference to it.
                    /// </summary>
                    public void RemoveLayoutManager(ILayoutManager layoutManagerIn)
                    {
                        if (null == layoutManagerIn)
                        {
                            return;
                        }

                        if (null == m_layoutManagerArray)
                        {
                            return;
                        }

                        if (layoutManagerIn == m_defaultLayoutManager)
                        {
                            return;
                        }

                        m_layoutManagerArray.Remove(layoutManagerIn);
                    }

                    public ILayoutManager GetLayoutManager(int indexIn)
                    {
                        if (null == m_layoutManagerArray)
                        {
                            return null;
                        }

                        if (m_layoutManagerArray.Count <= indexIn)
                        {
                            return null;
                        }

                        return m_layoutManagerArray[indexIn] as ILayoutManager;
                    }

                    /// <summary>
                    /// Same first-match, case-sensitive search as GetForm(string); an entry that is
                    /// not an ILayoutManager ends the search with null.
                    /// </summary>
                    public ILayoutManager GetLayoutManager(string nameIn)
                    {
                        if (null == m_layoutManagerArray || null == nameIn)
                        {
                            return null;
                        }

                        IEnumerator enumerator = m_layoutManagerArray.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            ILayoutManager current = enumerator.Current as ILayoutManager;
                            if (null == current)
                            {
                                return null;
                            }

                            if (current.Name.Equals(nameIn))
                            {
                                return current;
                            }
                        }

                        return null;
                    }

                    public int GetLayoutManagerCount()
                    {
                        if (null == m_layoutManagerArray)
                        {
                            return 0;
                        }

                        return m_layoutManagerArray.Count;
                    }

                    private ArrayList m_formArray;
                    private ArrayList m_layoutManagerArray;
                    private ILayoutManager m_defaultLayoutManager;
                };


                /// <summary>
                /// Base for the layout strategies: holds the name FormManager looks managers up by
                /// and leaves DoLayout, which rebuilds a form's WinForms children, to subclasses.
                /// </summary>
                public abstract class LayoutManager : ILayoutManager
                {
                    public LayoutManager(string nameIn)
                    {
                        m_name = nameIn;
                    }

                    public abstract void DoLayout(GuiForm formIn);

                    public string Name
                    {
                        get
                        {
                            return m_name;
                        }
                        set
                        {
                            m_name = value;
                        }
                    }

                    private string m_name;
                };

                /// <summary>
                /// Places each child form and control of a form into its own GroupPanel inside a
                /// GroupPanelContainer, with the item's name as the group's name, text and header
                /// title.
                /// </summary>
                public class GroupPanelLayoutManager : LayoutManager
                {
                    public GroupPanelLayoutManager(string nameIn) : base(nameIn)
                    {
                        m_groupPanelStyle = GroupPanel.GroupLayoutPreset.StrictTopDownFitted;
                    }

                    /// <summary>
                    /// Chains to the one-argument constructor so the layout preset is still set;
                    /// with the one-argument constructor alone, multiple open groups stay allowed.
                    /// </summary>
                    public GroupPanelLayoutManager(string nameIn, bool allowMultipleOpenGroups) : this(nameIn)
                    {
                        m_allowMultipleOpenGroups = allowMultipleOpenGroups;
                    }

                    public GroupPanel.GroupLayoutPreset GroupPanelStyle
                    {
                        get { return m_groupPanelStyle; }
                        set { m_groupPanelStyle = value; }
                    }

                    public bool AllowMultipleOpenGroups
                    {
                        get { return m_allowMultipleOpenGroups; }
                        set { m_allowMultipleOpenGroups = value; }
                    }

                    /// <summary>
                    /// Leaves the parent untouched when there is nothing to show, and replaces the
                    /// parent's children only at the very end. With one item, that item's own
                    /// control goes straight into the parent with no container; with two or more,
                    /// child forms come first and controls after, each wrapped in a GroupPanel
                    /// whose TabIndex is its position, so two child forms and one control get tab
                    /// indexes 0, 1 and 2.
                    /// </summary>
                    public override void DoLayout(GuiForm formIn)
                    {
                        if (null == formIn)
                        {
                            return;
                        }

                        Control parentControl = formIn.WinformsControl;
                        if (null == parentControl)
                        {
                            return;
                        }

                        int childFormCount = formIn.ChildFormCount;
                        int controlCount = formIn.ControlCount;

                        if (controlCount + childFormCount <= 0)
                        {
                            return;
                        }

                        Control childControl = null;
                        GroupPanelContainer containerControl = null;

                        // The choice uses the raw counts, so a null entry still counts towards
                        // needing the container.
                        if (controlCount + childFormCount > 1)
                        {
                            containerControl = new GroupPanelContainer();
                            containerControl.Dock = DockStyle.Fill;
                            containerControl.AllowMultipleOpenGroups = m_allowMultipleOpenGroups;
                            containerControl.LayoutPreset = this.m_groupPanelStyle;
                            containerControl.AutoSize = true;
                            childControl = containerControl;
                        }

                        for (int i = 0; i < childFormCount; i++)
                        {
                            GuiForm childFormIn = formIn.GetChildForm(i);
                            if (null == childFormIn)
                            {
                                continue;
                            }

                            // A child form already has a Parent, so this returns its Panel, which
                            // the depth-first GuiForm.DoLayout has filled before this manager
                            // runs.
                            Control childFormControl = childFormIn.WinformsControl;

                            childFormControl.Dock = DockStyle.Fill;
                            childFormControl.AutoSize = true;

                            if (null != containerControl)
                            {
                                GroupPanel.GroupPanel groupControl = new GroupPanel.GroupPanel();
                                groupControl.Name = childFormIn.Name;
                                groupControl.TabIndex = containerControl.Controls.Count;
                                groupControl.Text = childFormIn.Name;
                                groupControl.Header.Title = childFormIn.Name;

                                groupControl.ContentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                                groupControl.ContentPanel.Controls.Add(childFormControl);

                                containerControl.Controls.Add(groupControl);
                            }
                            else
                            {
                                // Only reached when there is exactly one item, so this single
                                // child form's Panel becomes the parent's whole content.
                                childControl = childFormControl;
                            }
                        }

                        for (int i = 0; i < controlCount; i++)
                        {
                            GuiControl controlIn = formIn.GetControl(i);
                            if (null == controlIn)
                            {
                                continue;
                            }

                            Control formControl = controlIn.WinformsControl;
                            formControl.Dock = DockStyle.Fill;

                            if (null != containerControl)
                            {
                                GroupPanel.GroupPanel groupControl = new GroupPanel.GroupPanel();
                                groupControl.Name = controlIn.Name;
                                groupControl.TabIndex = containerControl.Controls.Count;
                                groupControl.Text = controlIn.Name;
                                groupControl.Header.Title = controlIn.Name;

                                groupControl.ContentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                                formControl.Dock = DockStyle.Fill;
                                formControl.AutoSize = true;
                                groupControl.ContentPanel.Controls.Add(formControl);

                                containerControl.Controls.Add(groupControl);
                            }
                            else
                            {
                                // Fills the slot only if no child form took it; with a single item
                                // overall that is a control, the slot is always still empty here.
                                if (null == childControl)
                                {
                                    childControl = formControl;
                                }
                            }
                        }


                        // Controls.Clear removes the old children without disposing them, and a
                        // new container is built on every call, so the container from an earlier
                        // layout is simply detached.
                        parentControl.Controls.Clear();
                        parentControl.Controls.Add(childControl);
                    }

                    private GroupPanel.GroupLayoutPreset m_groupPanelStyle;
                    /// <summary>
                    /// Applies when the one-argument constructor is used.
                    /// </summary>
                    private bool m_allowMultipleOpenGroups = true;
                }


                /// <summary>
                /// Named wrapper that lets a plain WinForms control be looked up by name and tied
                /// to the GuiForm holding it; the form reference is set by GuiForm.AddControl and
                /// cleared by RemoveControl.
                /// </summary>
                public class GuiControl
                {
                    public GuiControl()
                    {
                        m_form = null;
                        m_name = null;
                        m_control = null;
                    }

                    public GuiControl(Control controlIn)
                    {
                        m_form = null;
                        m_name = null;
                        m_control = controlIn;
                    }

                    /// <summary>
                    /// Drops all three references but neither removes itself from its form's list
                    /// nor disposes the WinForms control.
                    /// </summary>
                    public void Release()
                    {
                        m_form = null;
                        m_name = null;
                        m_control = null;
                    }

                    public GuiForm GuiForm
                    {
                        get { return m_form; }
                        set { m_form = value; }
                    }

                    public string Name
                    {
                        get { return m_name; }
                        set { m_name = value; }
                    }

                    public Control WinformsControl
                    {
                        get { return m_control; }
                        set { m_control = value; }
                    }

                    private GuiForm m_form;
                    private string m_name;
                    private Control m_control;
                };

                /// <summary>
                /// Logical window node: a tree of child GuiForms plus named GuiControls, whose real
                /// WinForms control is built lazily and rebuilt after the parent changes. Top-level
                /// nodes become Forms through the ITopLevelFormCreator, while child nodes become
                /// Panels that the parent's layout manager places inside the parent's control.
                /// </summary>
                public class GuiForm : System.IDisposable
                {
                    public GuiForm(string nameIn, ITopLevelFormCreator topLevelFormCreatorIn)
                    {
                        m_name = nameIn;
                        m_topLevelFormCreator = topLevelFormCreatorIn;
                    }

                    /// <summary>
                    /// Only unregisters from the FormManager; child lists, controls and the
                    /// WinForms control are left as they are. Also reached through DisposedCallback
                    /// when the built control is disposed.
                    /// </summary>
                    public void Release()
                    {
                        if (null != m_formManager)
                        {
                            m_formManager.RemoveForm(this);
                        }
                    }

                    /// <summary>
                    /// Assigning the same parent is a no-op. A real change forgets the cached
                    /// control, because a top-level form needs a Form and a child needs a Panel;
                    /// the next WinformsControl read builds the right kind. The old control is
                    /// neither disposed nor removed from wherever it was placed.
                    /// </summary>
                    public GuiForm Parent
                    {
                        get { return m_parentForm; }
                        set
                        {
                            if (value == m_parentForm)
                            {
                                return;
                            }

                            m_parentForm = value;

                            if (null != m_control)
                            {
                                // A new delegate over the same method and target compares equal to
                                // the one added when the control was built, so this removes that
                                // subscription and the old control's later disposal no longer
                                // calls Release.
                                m_control.Disposed -= new EventHandler(DisposedCallback);
                                m_control = null;
                            }
                        }
                    }

                    public string Name
                    {
                        get { return m_name; }
                        set { m_name = value; }
                    }

                    public FormManager FormManager
                    {
                        get { return m_formManager; }
                        set { m_formManager = value; }
                    }

                    public ILayoutManager LayoutManager
                    {
                        get { return m_layoutManager; }
                        set { m_layoutManager = value; }
                    }

                    public object Tag
                    {
                        get
                        {
                            return m_tag;
                        }
                        set
                        {
                            m_tag = value;
                        }
                    }


                    /// <summary>
                    /// Runs the whole layout tree when the top-level Form first loads, so items
                    /// added before showing appear without an explicit DoLayout call.
                    /// </summary>
                    void LoadCallback(object senderIn, EventArgs eventArgsIn)
                    {
                        DoLayout();
                    }

                    /// <summary>
                    /// Returns the cached control or builds it: with no parent, a Form from the
                    /// creator with Load hooked to layout and its caption set to Name; with a
                    /// parent, a bare Panel. A top-level form without a creator yields null and
                    /// caches nothing, so each later read tries again. Each built control gets a
                    /// Disposed hook that calls Release.
                    /// </summary>
                    public Control WinformsControl
                    {
                        get
                        {
                            if (null == m_control)
                            {
                                if (null == m_parentForm)
                                {
                                    if (null == m_topLevelFormCreator)
                                    {
                                        return null;
                                    }

                                    Form newForm = m_topLevelFormCreator.CreateTopLevelForm(this);
                                    newForm.Load += new EventHandler(LoadCallback);
                                    newForm.Text = Name;
                                    m_control = newForm;
                                }
                                else
                                {
                                    m_control = new Panel();
                                }

                                m_control.Disposed += new EventHandler(DisposedCallback);
                            }

                            return m_control;
                        }
                    }

                    /// <summary>
                    /// Handed to the TabControl by TabbedLayoutManager, so the children's
                    /// ImageIndex values index into this parent's list.
                    /// </summary>
                    public ImageList ImageList
                    {
                        get { return m_imageList; }
                        set { m_imageList = value; }
                    }

                    public int ImageIndex
                    {
                        get { return m_imageIndex; }
                        set { m_imageIndex = value; }
                    }

                    /// <summary>
                    /// Goes through the property, so it builds the control first if none exists
                    /// yet.
                    /// </summary>
                    internal void ClearWinformControls()
                    {
                        WinformsControl.Controls.Clear();
                    }

                    /// <summary>
                    /// Toolbars and menus come only for top-level forms with a creator; child forms
                    /// and creator-less forms get null here.
                    /// </summary>
                    public ToolBar GetToolBar()
                    {
                        if (null != m_parentForm || null == m_topLevelFormCreator)
                        {
                            return null;
                        }

                        return m_topLevelFormCreator.GetToolBarForTopLevelForm(this);
                    }

                    /// <summary>
                    /// Reading WinformsControl may build the Form here; a null menu from the
                    /// creator leaves any existing Menu unchanged.
                    /// </summary>
                    public void AddMainMenu()
                    {
                        if (null != m_parentForm || null == m_topLevelFormCreator)
                        {
                            return;
                        }

                        Form formToAddMenuTo = this.WinformsControl as Form;
                        if (null == formToAddMenuTo)
                        {
                            return;
                        }

                        MainMenu mainMenu = m_topLevelFormCreator.GetMainMenuForTopLevelForm(this);
                        if (null != mainMenu)
                        {
                            formToAddMenuTo.Menu = mainMenu;
                        }
                    }


                    /// <summary>
                    /// Setting Parent after adding resets the child's cached control, so a form
                    /// that was shown top-level becomes a Panel on its next access. The child is
                    /// not removed from any previous parent's list, and the same child can be added
                    /// twice.
                    /// </summary>
                    public void AddChildForm(GuiForm formIn)
                    {
                        if (null == m_childFormArray)
                        {
                            m_childFormArray = new ArrayList();
                        }

                        m_childFormArray.Add(formIn);
                        formIn.Parent = this;
                    }

                    /// <summary>
                    /// Clearing Parent makes the removed form build a fresh top-level Form on its
                    /// next access, provided it has a creator.
                    /// </summary>
                    public void RemoveChildForm(GuiForm formIn)
                    {
                        if (null == formIn)
                        {
                            return;
                        }

                        if (null == m_childFormArray)
                        {
                            return;
                        }

                        m_childFormArray.Remove(formIn);
                        formIn.Parent = null;
                    }

                    public int ChildFormCount
                    {
                        get
                        {
                            if (null == m_childFormArray)
                            {
                                return 0;
                            }

                            return m_childFormArray.Count;
                        }
                    }

                    public GuiForm GetChildForm(int indexIn)
                    {
                        if (null == m_childFormArray)
                        {
                            return null;
                        }

                        if (m_childFormArray.Count <= indexIn)
                        {
                            return null;
                        }

                        return m_childFormArray[indexIn] as GuiForm;
                    }

                    /// <summary>
                    /// First-match, case-sensitive search over this form's direct children only; an
                    /// entry that is not a GuiForm ends the search with null.
                    /// </summary>
                    public GuiForm GetChildForm(string nameIn)
                    {
                        if (null == m_childFormArray || null == nameIn)
                        {
                            return null;
                        }

                        IEnumerator enumerator = m_childFormArray.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            GuiForm current = enumerator.Current as GuiForm;
                            if (null == current)
                            {
                                return null;
                            }

                            if (current.Name.Equals(nameIn))
                            {
                                return current;
                            }
                        }

                        return null;
                    }

                    /// <summary>
                    /// Appends without a duplicate check and points the control back at this form.
                    /// </summary>
                    public void AddControl(GuiControl controlIn)
                    {
                        if (null == m_controlArray)
                        {
                            m_controlArray = new ArrayList();
                        }

                        m_controlArray.Add(controlIn);
                        controlIn.GuiForm = this;
                    }

                    /// <summary>
                    /// The wrapper gets a null name, so the control can be laid out but is never
                    /// found by GetControl(string).
                    /// </summary>
                    public void AddControl(Control winformsControlIn)
                    {
                        AddControl(new GuiControl(winformsControlIn));
                    }

                    public void RemoveControl(GuiControl controlIn)
                    {
                        if (null == controlIn)
                        {
                            return;
                        }

                        if (null == m_controlArray)
                        {
                            return;
                        }

                        m_controlArray.Remove(controlIn);
                        controlIn.GuiForm = null;
                    }

                    /// <summary>
                    /// Walks both lists from the end so each removal leaves the indexes still to
                    /// visit unchanged; with three controls it removes indexes 2, 1 and 0. Controls
                    /// lose their form reference and child forms lose their parent, but the
                    /// WinForms control tree stays until the next layout.
                    /// </summary>
                    public void RemoveAllControls()
                    {
                        int controlCount = this.ControlCount;
                        int i;
                        for (i = controlCount - 1; i >= 0; i--)
                        {
                            RemoveControl(m_controlArray[i] as GuiControl);
                        }

                        int childFormCount = this.ChildFormCount;
                        for (i = childFormCount - 1; i >= 0; i--)
                        {
                            this.RemoveChildForm(m_childFormArray[i] as GuiForm);
                        }
                    }

                    public int ControlCount
                    {
                        get
                        {
                            if (null == m_controlArray)
                            {
                                return 0;
                            }

                            return m_controlArray.Count;
                        }
                    }

                    public GuiControl GetControl(int indexIn)
                    {
                        if (null == m_controlArray)
                        {
                            return null;
                        }

                        if (m_controlArray.Count <= indexIn)
                        {
                            return null;
                        }

                        return m_controlArray[indexIn] as GuiControl;
                    }

                    /// <summary>
                    /// Compares as nameIn.Equals(current.Name), so a control with a null Name is
                    /// just a non-match; an entry that is not a GuiControl ends the search with
                    /// null.
                    /// </summary>
                    public GuiControl GetControl(string nameIn)
                    {
                        if (null == m_controlArray || null == nameIn)
                        {
                            return null;
                        }

                        IEnumerator enumerator = m_controlArray.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            GuiControl current = enumerator.Current as GuiControl;
                            if (null == current)
                            {
                                return null;
                            }

                            if (nameIn.Equals(current.Name))
                            {
                                return current;
                            }
                        }

                        return null;
                    }

                    /// <summary>
                    /// Post-order: each child with a layout manager arranges its own Panel before
                    /// this form's manager places those Panels, so nested forms are already filled
                    /// when attached. A form without a layout manager returns at once and does not
                    /// lay out its children either.
                    /// </summary>
                    public void DoLayout()
                    {
                        if (null == m_layoutManager)
                        {
                            return;
                        }

                        // Layout the child forms first
                        if (null != this.m_childFormArray)
                        {
                            System.Collections.IEnumerator childFormIterator = this.m_childFormArray.GetEnumerator();
                            while (childFormIterator.MoveNext())
                            {
                                GuiForm childForm = childFormIterator.Current as GuiForm;
                                if (null != childForm)
                                {
                                    childForm.DoLayout();
                                }
                            }
                        }

                        m_layoutManager.DoLayout(this);
                    }

                    /// <summary>
                    /// Reading WinformsControl builds the Form if needed, and the Form's Load event
                    /// then triggers DoLayout.
                    /// </summary>
                    public void Show()
                    {
                        if (null != m_parentForm)
                        {
                            // Can only show top level forms
                            return;
                        }

                        Control control = WinformsControl;
                        if (null == control)
                        {
                            return;
                        }

                        control.Show();
                    }

                    /// <summary>
                    /// Returns Abort for child forms and for a missing control instead of throwing;
                    /// otherwise blocks in ShowDialog and returns the dialog's result.
                    /// </summary>
                    public DialogResult ShowModal()
                    {
                        if (null != m_parentForm)
                        {
                            return DialogResult.Abort;
                        }

                        Control control = WinformsControl;

                        if (null == control)
                        {
                            return DialogResult.Abort;
                        }

                        Form form = control as Form;
                        return form.ShowDialog();
                    }

                    private void DisposedCallback(object senderIn, EventArgs eventArgsIn)
                    {
                        this.Release();
                    }

                    /// <summary>
                    /// Child forms are left to their top-level owner. Disposing the Form raises
                    /// Disposed while the hook is still attached, so DisposedCallback runs Release
                    /// and the form leaves its FormManager before the hook is detached; if the Form
                    /// was never built, the property builds one first.
                    /// </summary>
                    public void Dispose()
                    {
                        if (null != m_parentForm)
                        {
                            return;
                        }


                        Form form = this.WinformsControl as Form;
                        if (null != form)
                        {
                            form.Dispose();
                        }

                        m_control.Disposed -= new EventHandler(DisposedCallback);
                    }

                    /// <summary>
                    /// Updated by the Fire methods on tab switches and read by TabbedLayoutManager
                    /// to reselect a tab after a relayout.
                    /// </summary>
                    public bool IsVisible 
                    {
                        get { return m_isVisible; }
                        set { m_isVisible = value; }
                    }

                    public event EventHandler Visible;

                    public event EventHandler Invisible;

                    /// <summary>
                    /// Raises Visible with null event args and only then sets IsVisible, so a
                    /// handler that reads IsVisible during the event sees the state before the
                    /// change.
                    /// </summary>
                    internal void FireVisibleEvent()
                    {
                        if (null != Visible)
                        {
                            this.Visible(this, null);
                        }
                        m_isVisible = true;
                    }

                    internal void FireInvisibleEvent()
                    {
                        if (null != Invisible)
                        {
                            Invisible(this, null);
                        }
                        m_isVisible = false;
                    }

                    private GuiForm m_parentForm;
                    private ArrayList m_childFormArray;
                    private string m_name;
                    private FormManager m_formManager;
                    private ITopLevelFormCreator m_topLevelFormCreator;
                    private ILayoutManager m_layoutManager;
                    private Control m_control;
                    private ArrayList m_controlArray;
                    private ImageList m_imageList;
                    private int m_imageIndex;
                    private bool m_isVisible;
                    private object m_tag;
                };


                /// <summary>
                /// Puts each child form and control on its own TabPage when there are two or more
                /// items, and keeps the child forms' IsVisible flags in step with tab selection.
                /// </summary>
                public class TabbedLayoutManager : LayoutManager
                {
                    public TabbedLayoutManager(string nameIn) : base(nameIn)
                    {
                    }

                    /// <summary>
                    /// Only child-form pages carry their GuiForm in Tag; control pages have no Tag
                    /// and are ignored here.
                    /// </summary>
                    private void TabSelectedEventCallback(object senderIn, TabControlEventArgs argsIn)
                    {
                        TabPage page = argsIn.TabPage;
                        GuiForm form = page.Tag as GuiForm;
                        if (null == form)
                        {
                            return;
                        }

                        form.FireVisibleEvent();
                    }
                    private void TabDeselectedEventCallback(object senderIn, TabControlEventArgs argsIn)
                    {
                        TabPage page = argsIn.TabPage;
                        GuiForm form = page.Tag as GuiForm;
                        if (null == form)
                        {
                            return;
                        }

                        form.FireInvisibleEvent();
                    }
                    /// <summary>
                    /// Child-form pages come first, each with its caption from the form's Name and
                    /// its icon from the form's ImageIndex, followed by control pages; with a
                    /// single item its control goes straight into the parent. The parent's previous
                    /// content, including any earlier TabControl, is removed at the end without
                    /// being disposed.
                    /// </summary>
                    public override void DoLayout(GuiForm formIn)
                    {
                        if (null == formIn)
                        {
                            return;
                        }

                        Control control = formIn.WinformsControl;
                        if (null == control)
                        {
                            return;
                        }

                        int childFormCount = formIn.ChildFormCount;
                        int controlCount = formIn.ControlCount;

                        Control childControl = null;
                        System.Windows.Forms.TabControl tabControl = null;

                        if (controlCount + childFormCount > 1)
                        {
                            tabControl = new System.Windows.Forms.TabControl();
                            tabControl.Dock = DockStyle.Fill;
                            childControl = tabControl;
                            ImageList imageList = formIn.ImageList;
                            tabControl.ImageList = imageList;
                            // These handlers keep each child form's IsVisible current, which is
                            // what the choice of visiblePage reads on the next layout.
                            tabControl.Selected += new TabControlEventHandler(TabSelectedEventCallback);
                            tabControl.Deselected += new TabControlEventHandler(TabDeselectedEventCallback);
                        }

                        TabPage visiblePage = null;
                        for (int i = 0; i < childFormCount; i++)
                        {
                            GuiForm childFormIn = formIn.GetChildForm(i);
                            if (null == childFormIn)
                            {
                                continue;
                            }

                            Control childFormControl = childFormIn.WinformsControl;
                            childFormControl.Dock = DockStyle.Fill;

                            if (null != tabControl)
                            {
                                TabPage childPage = new TabPage();
                                childPage.Name = childFormIn.Name;
                                childPage.TabIndex = tabControl.Controls.Count;
                                childPage.Text = childFormIn.Name;
                                childPage.ImageIndex = childFormIn.ImageIndex;
                                childPage.Tag = childFormIn;

                                tabControl.Controls.Add(childPage);
                                childPage.Controls.Add(childFormControl);

                                // A later visible child overrides an earlier one, so with children
                                // A and B both visible, B's tab is selected.
                                if (childFormIn.IsVisible)
                                {
                                    visiblePage = childPage;
                                }
                            }
                            else
                            {
                                childControl = childFormControl;
                            }
                        }

                        for (int i = 0; i < controlCount; i++)
                        {
                            GuiControl controlIn = formIn.GetControl(i);
                            if (null == controlIn)
                            {
                                continue;
                            }

                            Control formControl = controlIn.WinformsControl;
                            formControl.Dock = DockStyle.Fill;

                            if (null != tabControl)
                            {
                                TabPage childPage = new TabPage();
                                childPage.Name = controlIn.Name;
                                childPage.TabIndex = tabControl.Controls.Count;
                                childPage.Text = controlIn.Name;

                                tabControl.Controls.Add(childPage);
                                childPage.Controls.Add(formControl);
                            }
                            else
                            {
                                if (null == childControl)
                                {
                                    childControl = formControl;
                                }
                            }
                        }

                        // Selecting after all pages are added guarantees the page is already in
                        // the TabControl; with no visible child the TabControl keeps its default
                        // first tab.
                        if (null != tabControl && null != visiblePage)
                        {
                            tabControl.SelectTab(visiblePage);
                        }

                        control.Controls.Clear();
                        control.Controls.Add(childControl);
                    }
                };


                /// <summary>
                /// Stacks items with WinForms docking: the last control fills and every other item
                /// docks to the top for Vertical or to the left for Horizontal, with optional
                /// Splitters between neighbours. Unlike the tabbed and group-panel managers, it
                /// also adds the creator's toolbar and main menu.
                /// </summary>
                public class TiledLayoutManager : LayoutManager
                {
                    public TiledLayoutManager(string nameIn) : base(nameIn)
                    {
                        m_tile = Tile.Vertical;
                    }

                    public Tile TileStyle
                    {
                        get { return m_tile; }
                        set { m_tile = value; }
                    }

                    public bool UseSplitter
                    {
                        get { return m_useSplitter; }
                        set { m_useSplitter = value; }
                    }

                    /// <summary>
                    /// Relies on WinForms docking controls from the last added back to the first,
                    /// so later additions sit nearer the edge and the first added takes what is
                    /// left. Adding the fill control first and the rest from the end of each list
                    /// back to index 0 therefore shows items in list order. Example, Vertical with
                    /// splitters, controls A and B and child form F: it adds B as Fill, a splitter,
                    /// A, a splitter, F, which displays top to bottom as F, splitter, A, splitter,
                    /// B.
                    /// </summary>
                    public override void DoLayout(GuiForm formIn)
                    {
                        if (null == formIn)
                        {
                            return;
                        }

                        Control control = formIn.WinformsControl;
                        if (null == control)
                        {
                            return;
                        }

                        // Suspending stops each Add from triggering a relayout; the empty case
                        // below must resume as well, or the control would stay suspended.
                        control.SuspendLayout();
                        formIn.ClearWinformControls();

                        int numChildForms = formIn.ChildFormCount;
                        int numControls = formIn.ControlCount;

                        // An empty form still ends with its old children removed, since the clear
                        // above already ran.
                        if (numChildForms + numControls <= 0)
                        {
                            control.ResumeLayout();
                            return;
                        }

                        Control winformsControl;
                        DockStyle dockStyle = DockStyle.Fill;

                        if (numControls > 0)
                        {
                            GuiControl draftsmanControl;
                            if (null != (draftsmanControl = formIn.GetControl(numControls - 1)))
                            {
                                if (null != (winformsControl = draftsmanControl.WinformsControl))
                                {
                                    winformsControl.Dock = dockStyle;
                                    control.Controls.Add(winformsControl);
                                }
                            }

                            // After the fill control every remaining item docks to an edge,
                            // stacking downward from the top for Vertical or rightward from the
                            // left for Horizontal.
                            dockStyle = (Tile.Vertical == m_tile) ? DockStyle.Top : DockStyle.Left;

                            for (int i = numControls - 2; i >= 0; i--)
                            {
                                if (null != (draftsmanControl = formIn.GetControl(i)))
                                {
                                    if (null != (winformsControl = draftsmanControl.WinformsControl))
                                    {
                                        if (UseSplitter)
                                        {
                                            Splitter splitter = new Splitter();
                                            splitter.Dock = dockStyle;
                                            control.Controls.Add(splitter);
                                        }

                                        winformsControl.Dock = dockStyle;
                                        control.Controls.Add(winformsControl);
                                    }
                                }
                            }

                            // Separates the controls from the child forms, which are added next
                            // and so dock outside them.
                            if (numChildForms > 0 && UseSplitter)
                            {
                                Splitter splitter = new Splitter();
                                splitter.Dock = dockStyle;
                                control.Controls.Add(splitter);
                            }
                        }

                        // With no controls, dockStyle is still Fill and the last child form takes
                        // the remaining space; with controls present it docks to the edge like the
                        // others.
                        if (numChildForms > 0)
                        {
                            GuiForm draftsmanForm;
                            if (null != (draftsmanForm = formIn.GetChildForm(numChildForms - 1)))
                            {
                                if (null != (winformsControl = draftsmanForm.WinformsControl))
                                {
                                    winformsControl.Dock = dockStyle;
                                    control.Controls.Add(winformsControl);
                                }
                            }

                            dockStyle = (Tile.Vertical == m_tile) ? DockStyle.Top : DockStyle.Left;

                            for (int i = numChildForms - 2; i >= 0; i--)
                            {
                                if (null != (draftsmanForm = formIn.GetChildForm(i)))
                                {
                                    if (null != (winformsControl = draftsmanForm.WinformsControl))
                                    {
                                        if (UseSplitter)
                                        {
                                            Splitter splitter = new Splitter();
                                            splitter.Dock = dockStyle;
                                            control.Controls.Add(splitter);
                                        }

                                        winformsControl.Dock = dockStyle;
                                        control.Controls.Add(winformsControl);
                                    }
                                }
                            }
                        }

                        // Added last, so it docks outermost; dockStyle is Top or Left by now
                        // because at least one of the branches above ran.
                        ToolBar toolbar = formIn.GetToolBar();
                        if (null != toolbar)
                        {
                            toolbar.Dock = dockStyle;
                            control.Controls.Add(toolbar);
                        }

                        // Only sets a menu when the control is a top-level Form with a creator, so
                        // for child Panels nothing happens.
                        formIn.AddMainMenu();
                        control.ResumeLayout();
                    }

                    private Tile m_tile;
                    /// <summary>
                    /// Defaults to false, so a manager built with just the constructor tiles
                    /// without splitters.
                    /// </summary>
                    private bool m_useSplitter;
                };
            }
        }
    }
}
