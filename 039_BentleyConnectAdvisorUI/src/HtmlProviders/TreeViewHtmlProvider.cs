/*
 * Builds a complete HTML page for editing a knowledge map as a tree, using jQuery and the jstree
 * plugin. Each GetCreateTreeViewKnowledgeMap overload joins a header of styles and script tags
 * with body markup, then appends the script from the matching JSONForTreeView overload. That
 * script draws three trees: the editable map in #ajax, learn items in #ajax1 and SharePoint items
 * in #ajax2, with the item lists serialized by Newtonsoft contract resolvers and written straight
 * into the script. The overload that takes a KnowledgeMapItem preloads that map's children and
 * saves through window.external.SaveKnowledgeMap or SaveAsKnowledgeMap. The other starts from one
 * placeholder node and saves through window.external.CreateKnowledgeMap.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Singleton HTML provider. It uses the CSS and JS fragments, GetJSCallbackMarkup and
    /// GetHTMLDocument without defining them, so they come from BaseHtmlProvider. The two page
    /// builders are instance methods reached through Instance; the tree scripts and resource tags
    /// are static.
    /// </summary>
    public class TreeViewHtmlProvider : BaseHtmlProvider
    {
        /// <summary>
        /// Shared lock object for Instance, so that two threads reading it at the same moment still
        /// construct only one provider.
        /// </summary>
        private static readonly object padlock = new object();
        /// <summary>
        /// Null until the first read of Instance. After that it is set once and never replaced, so
        /// every caller gets the same object.
        /// </summary>
        private static TreeViewHtmlProvider instance = null;
        /// <summary>
        /// Instance for singleton class 
        /// </summary>
        public static TreeViewHtmlProvider Instance
        {
            get
            {
                // The lock is taken on every read, not only the first. The null check and the
                // assignment therefore happen as one step, at the cost of a lock on each access.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new TreeViewHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Script tag that loads jstree.min.js from the folder given by
        /// ResourceProvider.GetHtmlResourcesPath. The path and file name are joined with no
        /// separator, so the path has to end with one; otherwise the name runs into the last
        /// folder. jstree is a jQuery plugin, so the page must load this tag after JSJquery.
        /// </summary>
        public static string KnowledgeMapTreeJs
        {
            get
            {
                return @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"jstree.min.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Link tag for the jstree theme stylesheet style.min.css, taken from the same resource
        /// folder as the script. The same rule applies: the path must end with a separator.
        /// </summary>
        public static string CSSTreeViewStyle
        {
            get
            {
                return "<link rel=\"stylesheet\" href=\"" + ResourceProvider.GetHtmlResourcesPath + "style.min.css\">";
            }
        }

        /// <summary>
        /// Walks a knowledge map level by level, depth first. It builds a new list for each level
        /// with the same items in the same order, and puts a rebuilt list in place of each item's
        /// children wherever that item has any. The result has the same shape and order as the
        /// input, so sibling order in the drawn tree matches the source. For example, a root list
        /// [A(children B, C), D] returns [A(B, C), D]. An empty input list returns an empty list.
        /// </summary>
        private static List<KnowledgeMapItem> GetChildList(List<KnowledgeMapItem> knowledgeMapList)
        {
            // A fresh list is made for each level, so the caller gets new list objects while the
            // items in them are the input items.
            List<KnowledgeMapItem> knowledgeMapChildlist = new List<KnowledgeMapItem>();
            foreach (KnowledgeMapItem item in knowledgeMapList)
            {
                KnowledgeMapItem items = item;
                if (!string.IsNullOrEmpty(item.CourseID))
                {
                    items.Title = item.Title;
                }
                else
                {
                    items.Title = item.Title;
                }
                // Reads children.Count, so every item's children must be a non-null list; a null
                // list would throw here. A leaf with an empty list is not visited again and keeps
                // the list it already had.
                if (item.children.Count > 0)
                {
                    items.children = GetChildList(item.children);
                }
                // Items are added in the order they are read, so each node keeps its position
                // among its siblings when jstree draws them.
                knowledgeMapChildlist.Add(items);
            }
            return knowledgeMapChildlist;
        }

        /// <summary>
        /// Produces the script for editing an existing map: three jstree set-ups, the save
        /// wrappers, the click, copy and search handlers, and resetTree, all inside one script
        /// element. The map data comes from kMap's children, and the two module trees come from the
        /// item lists. When kMap is null the map tree starts from a single placeholder node.
        /// </summary>
        public static string JSONForTreeView(KnowledgeMapItem kMap, List<LearnItem> learnItems, List<SharepointItem> sharePointItems)
        {
            // The script is built up in this string by appending in a fixed order: map tree, learn
            // tree, SharePoint tree, then the shared functions and handlers.
            var temp = string.Empty;

            if (kMap != null)
            {
                // Only kMap's children are rebuilt and later serialized, never kMap itself. The
                // root item is therefore not drawn as a node, and its children become jstree's
                // top-level nodes. The null check keeps a missing map from throwing here; that
                // case is handled at kMapArrary.
                kMap.children = GetChildList(kMap.children);
            }

            string learncustomDataContractResolver = JsonConvert.SerializeObject(sharePointItems, new JsonSerializerSettings { ContractResolver = CustomDataContractResolverForSharepointModules.Instance, StringEscapeHandling = StringEscapeHandling.EscapeHtml });
            // Despite its name, this string holds the serialized learn items, which feed #ajax1.
            // It uses the same escaping, with a resolver set up for learn modules.
            string sharepointCustomDataContractResolver = JsonConvert.SerializeObject(learnItems, new JsonSerializerSettings { ContractResolver = CustomDataContractResolverForLearnModules.Instance, StringEscapeHandling = StringEscapeHandling.EscapeHtml });
            // When kMap is null, the null-conditional passes null and Newtonsoft writes the text
            // null. That text is not used, because the next branch puts the placeholder array in
            // its place.
            string kmapCustomDataContractResolver = JsonConvert.SerializeObject(kMap?.children, new JsonSerializerSettings { ContractResolver = CustomDataContractResolver.Instance, StringEscapeHandling = StringEscapeHandling.EscapeHtml });
            string kMapArrary;
            // The placeholder is a single node labelled Edit Me, with an empty id and empty data
            // fields title, courseId, libraryName and relativeUrl. It uses single quotes, which is
            // valid JavaScript but not strict JSON. That works because the text is written into
            // script code as an object literal and is never parsed with JSON.parse.
            if (kMap == null)
                kMapArrary = "[{'id':'','text':'Edit Me', 'data':{'title':'','courseId':'','libraryName':'','relativeUrl':''}}]";
            else
                kMapArrary = kmapCustomDataContractResolver;

            // Sets up the map tree in #ajax. check_callback true lets every change through,
            // including create, rename, delete, move and the copies that drops from the module
            // trees cause. The types plugin picks an icon from each node's type: LEARN,
            // ProprietaryContent, or default for any other type. The contextmenu and dnd plugins
            // allow editing and dragging. With show_only_matches, a search hides the nodes that do
            // not match.
            temp += @" <script>
				$('#ajax').jstree({
		        'core' : {
                    'check_callback': true,

                    'data' : " + kMapArrary + @"
		        },  
             'types':{                     
                     LEARN:{                                  
                            'icon':'jstree-default jstree-bentleylearn'
                               },
                     ProprietaryContent:{
                            'icon':'jstree-default jstree-bentleysharepoint'
                               },
					 default:{								
								'icon':'jstree-default jstree-folder'
							}                    
                 },         
                'plugins': [""types"", ""contextmenu"", ""dnd"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            // Newtonsoft writes an empty list as [], so an empty learn list is swapped for one
            // message node. That branch also leaves dnd out of the plugins, so the message cannot
            // be dragged into the map. A null list is written as the text null, which fails both
            // tests here and takes the else branch.
            if (string.IsNullOrEmpty(sharepointCustomDataContractResolver) || sharepointCustomDataContractResolver.Equals("[]"))
            {
                sharepointCustomDataContractResolver = "[{'text':'No learn modules found for this configuration!'}]";
                // Learn tree with no items. Its check_callback sets preventMove or preventDelete
                // to false and refuses move_node and delete_node, so nodes cannot be rearranged or
                // removed inside this tree. Every other operation is allowed.
                temp = temp + @"$('#ajax1').jstree({
		        'core' : {
                    'check_callback': function (operation)
		            {
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }		               
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + sharepointCustomDataContractResolver + @"
		        },
                'types':{
                    LEARN:{                          
                              'icon':'jstree-default jstree-bentleylearn'
                               },
                    default:{
                            'icon':'jstree-default jstree-folder'
                            }                                        
					},
                'plugins': [""types"", ""contextmenu"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            else
            {
                // Learn tree with items. It uses the same check_callback but adds the dnd plugin,
                // so its nodes can be dragged out; the map tree's open check_callback accepts them
                // there. Nodes of type LEARN get the learn icon, and any other type gets the
                // folder icon.
                temp = temp + @"$('#ajax1').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {	
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }             
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + sharepointCustomDataContractResolver + @"
		        },
                'types':{
                    LEARN:{                                  
                              'icon':'jstree-default jstree-bentleylearn'
                               },
                    default:{
                            'icon':'jstree-default jstree-folder'
                            }                                           
					},
                'plugins': [""types"", ""contextmenu"", ""dnd"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            // Same test for the SharePoint list. An empty result becomes one message node in
            // #ajax2, and dnd is left out so that node cannot be dragged. A null list again falls
            // through to the else branch.
            if (string.IsNullOrEmpty(learncustomDataContractResolver) || learncustomDataContractResolver.Equals("[]"))
            {
                learncustomDataContractResolver = "[{'text':'No sharepoint modules found for this configuration!'}]";
                // SharePoint tree with no items. It refuses move_node and delete_node just as the
                // learn tree does. Only the ProprietaryContent type has its own icon here.
                temp = temp + @"$('#ajax2').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {	
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }              
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + learncustomDataContractResolver + @"
		        },
                'types':{
                     ProprietaryContent:{
                            'icon':'jstree-default jstree-bentleysharepoint'
                            },
					 default: {								
								'icon':'jstree-default jstree-folder'
							} 					                     
					},
                'plugins': [""types"", ""contextmenu"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            else
            {
                // SharePoint tree with items. It uses the same guard as the learn tree, with dnd
                // added so ProprietaryContent nodes can be dragged into the map tree.
                temp = temp + @"$('#ajax2').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {	   	  
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }           
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + learncustomDataContractResolver + @"
		        },
                'types':{
					ProprietaryContent:{
                            'icon':'jstree-default jstree-bentleysharepoint'
                              },
					 default: {								
								'icon':'jstree-default jstree-folder'
							}                   
					},
                'plugins': [""types"", ""contextmenu"", ""dnd"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            // SaveKnowledgeMap passes the map JSON to the host object's SaveKnowledgeMap and shows
            // any error in an alert; SaveAsKnowledgeMap does the same but drops errors without
            // notice. Each save button checks that #ajax is not empty, then calls get_json.
            // removeProp then deletes li_attr, a_attr and state at every depth, leaving fields
            // such as id, text, icon, type, data and children. The result is stringified and sent.
            // The copy_node handler deep-copies data from the original node, so a node dragged in
            // from a module tree keeps its own title, course and library values.
            temp += @"function SaveKnowledgeMap(kMapJSON)
                                       {
                                           try
                                           {
                                               window.external.SaveKnowledgeMap(kMapJSON);
                                           }
                                           catch(err)
                                           {alert(err);}
                                       }
                                       function SaveAsKnowledgeMap(kMapJSON) 
                                       {
                                           try
                                           {
                                               window.external.SaveAsKnowledgeMap(kMapJSON);
                                           }
                                           catch(err)
                                           {}
                                       }

        //Function to remove additional properties appended in the json object by jstree plugin(get_json function)
        function removeProp(obj, propName) {
            for (var p in obj) {
                if (obj.hasOwnProperty(p)) {
                    if (p == propName) {
                        delete obj[p];
                    } else if (typeof obj[p] == 'object') {
                        removeProp(obj[p], propName);
                    }
                }
            }
            return obj;
        }
        //////////////////////////////////////////////////////////

        //Function to add properties to JSON.
        function addProp(obj) {
            for (var p in obj) {
                if (obj.hasOwnProperty(p)) {
                    if (p == 'text') {                     
            } else if (typeof obj[p] == 'object') {
                        addProp (obj[p]);
                }
                }
            }
        }
				
        //Download JSON.
        $('#getJson').on (""click"", function() {
            if ($('#ajax').is(':empty')) {
                alert('Create Tree!');
                return;
                }
            var s = $('div#ajax').jstree(true).get_json();            
            removeProp(s, 'li_attr');
            removeProp(s, 'a_attr');
            removeProp(s, 'state');           

            addProp(s);           
            var data = JSON.stringify(s);
            SaveKnowledgeMap(data);
        });
                $('#getJsonSaveAs').on(""click"", function() {
            if ($('#ajax').is(':empty')) {
                alert('Create Tree!');
                return;
                }
            var s = $('div#ajax').jstree(true).get_json();            
            removeProp(s, 'li_attr');
            removeProp(s, 'a_attr');
            removeProp(s, 'state');
            
            addProp (s);           
            var data = JSON.stringify(s);
            SaveAsKnowledgeMap(data);
        });
        $('#ajax1').on(""select_node.jstree"", function (e, data) { 
            var info = data.node.data;            
            });
		$('#ajax').on (""select_node.jstree"", function (e, data)
            {
            });
		$('#ajax').on (""copy_node.jstree"", function (e, data)
            {
            data.node.data = $.extend(true, {
                }, data.original.data);
        });

                    $(function () {
            var to = false;
            $('#searchKMapTree').keyup(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchKMapTree').val();
                    $('#ajax').jstree(true).search(v);
                }, 250);
            });

             $('#searchKMapTree').mousedown(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchKMapTree').val();
                    $('#ajax').jstree(true).search(v);
                }, 250);
            });

        });

        $(function () {
            var to = false;
            $('#searchModulesTree').keyup(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax1').jstree(true).search(v);
                }, 250);
            });

            $('#searchModulesTree').mousedown(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax1').jstree(true).search(v);
                }, 250);
            });

        });
        
        $(function () {
            var to = false;
            $('#searchModulesTree').keyup(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax2').jstree(true).search(v);
                }, 250);
            });

            $('#searchModulesTree').mousedown(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax2').jstree(true).search(v);
                }, 250);
            });

        });
        //Function to refresh tree to original state.
        function resetTree() {
            $('#ajax').jstree('refresh');
        }
						   </script>";
            // In each search handler, every keyup or mousedown cancels the pending timer and
            // starts a new 250 ms one, so the search runs once after the last event. For example,
            // typing abc quickly gives three keyups, two cleared timers and one search for abc.
            // #searchModulesTree is bound twice, each binding with its own timer, so one box
            // searches #ajax1 and #ajax2 together.
            return temp;
        }

        /// <summary>
        /// Produces the script for a new map. It matches the other overload except for three
        /// things: the map tree always starts from the placeholder node, the only save action is
        /// CreateKnowledgeMap, and the item lists are serialized without the EscapeHtml setting.
        /// </summary>
        public static string JSONForTreeView(List<LearnItem> learnItems, List<SharepointItem> sharePointItems)
        {
            var temp = string.Empty;
            // Despite its name, this string holds the serialized SharePoint items for #ajax2; a
            // null list is written as the text null.
            string learncustomDataContractResolver = JsonConvert.SerializeObject(sharePointItems, new JsonSerializerSettings { ContractResolver = CustomDataContractResolverForSharepointModules.Instance });
            // Despite its name, this string holds the serialized learn items for #ajax1.
            string sharepointcustomDataContractResolver = JsonConvert.SerializeObject(learnItems, new JsonSerializerSettings { ContractResolver = CustomDataContractResolverForLearnModules.Instance });
            // The same single placeholder node as the edit path, with empty id and data fields, so
            // the user has a root to rename and drop modules under.
            string kMapArrary = "[{'id':'','text':'Edit Me', 'data':{'title':'','courseId':'','libraryName':'','relativeUrl':''}}]";
            // Map tree in #ajax: open check_callback, icons chosen by type, and the contextmenu,
            // dnd and search plugins, as in the edit overload.
            temp += @" <script>
				$('#ajax').jstree({
		        'core' : {
                    'check_callback': true,

                    'data' : " + kMapArrary + @"
		        },  
                 'types':{   
                     LEARN:{                                  
                            'icon':'jstree-default jstree-bentleylearn'
                               },
                     ProprietaryContent:{
                            'icon':'jstree-default jstree-bentleysharepoint'
                               },
					 default:{								
								'icon':'jstree-default jstree-folder'
							}
                 },     
                'plugins': [""types"", ""contextmenu"", ""dnd"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";

            // An empty learn list is written as [], so it is replaced by one message node, and the
            // dnd plugin is left out of that tree.
            if (string.IsNullOrEmpty(sharepointcustomDataContractResolver) || sharepointcustomDataContractResolver.Equals("[]"))
            {
                sharepointcustomDataContractResolver = "[{'text':'No learn modules found for this configuration!'}]";
                // Learn tree with no items. move_node and delete_node are refused after the
                // matching prevent flag is set to false.
                temp = temp + @"$('#ajax1').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {	   	  
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }             
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + sharepointcustomDataContractResolver + @"
		            },
                'types':{
                    LEARN:{     
                             'icon':'jstree-default jstree-bentleylearn'
                               },
                    default:{
                            'icon':'jstree-default jstree-folder'
                            } 					                    
					},
                'plugins': [""types"", ""contextmenu"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            else
            {
                // Learn tree with items. It uses the same guard plus dnd, so modules can be
                // dragged into the map.
                temp = temp + @"$('#ajax1').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {			  
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }               
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + sharepointcustomDataContractResolver + @"
		            },
                'types':{				 
                    LEARN:{     
                             'icon':'jstree-default jstree-bentleylearn'
                               },
                    default:{
                            'icon':'jstree-default jstree-folder'
                            }                     
					},
                'plugins': [""types"", ""contextmenu"", ""dnd"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            // Same empty test for the SharePoint items shown in #ajax2.
            if (string.IsNullOrEmpty(learncustomDataContractResolver) || learncustomDataContractResolver.Equals("[]"))
            {
                learncustomDataContractResolver = "[{'text':'No sharepoint modules found for this configuration!'}]";
                // SharePoint tree with no items. It uses the same guard and has no dnd.
                temp = temp + @"
                 $('#ajax2').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {			  
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }                
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + learncustomDataContractResolver + @"
		        },                
                'types':{				
                     ProprietaryContent:{
                           'icon':'jstree-default jstree-bentleysharepoint'
                               },
					 default: {								
								'icon':'jstree-default jstree-folder'
							}                      
					},
                'plugins': [""types"", ""contextmenu"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            else
            {
                // SharePoint tree with items. It uses the same guard plus dnd, with the
                // ProprietaryContent icon for its nodes.
                temp = temp + @"
                 $('#ajax2').jstree({
		        'core' : {
                     'check_callback': function (operation)
		            {		    	  
                        if (operation == ""move_node"")
                        {
                            preventMove = false;
                            //alert(""can't move inside tree...!!!"");
                            return false;
                        }           
                        if ( operation == ""delete_node"" )
                        {
                            preventDelete = false;
                            //alert(""can't delete tree node...!!!"");
                            return false;
                        }
                    return true;
                    },

                    'data' : " + learncustomDataContractResolver + @"
		        },
                'types':{				
                     ProprietaryContent:{
                            'icon':'jstree-default jstree-bentleysharepoint'
                             },
					 default: {								
								'icon':'jstree-default jstree-folder'
							}                    
					},
                'plugins': [""types"", ""contextmenu"", ""dnd"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });";
            }
            // CreateKnowledgeMap passes the JSON to the host object's CreateKnowledgeMap and shows
            // any error in an alert. Only #getJson is bound here, which matches the single save
            // button in the new-map page. Before sending, the click handler strips the same
            // li_attr, a_attr and state properties as the edit path. The copy, select, search and
            // resetTree handlers are the same as in the edit script.
            temp += @"
                                       function CreateKnowledgeMap(kMapJSON)
                                       {
                                           try
                                           {
                                               window.external.CreateKnowledgeMap(kMapJSON);
                                           }
                                           catch(err)
                                           {alert(err);}
                                       }
        //Function to remove additional properties appended in the json object by jstree plugin(get_json function)
        function removeProp(obj, propName) {
            for (var p in obj) {
                if (obj.hasOwnProperty(p)) {
                    if (p == propName) {
                        delete obj[p];
                    } else if (typeof obj[p] == 'object') {
                        removeProp(obj[p], propName);
                    }
                }
            }
            return obj;
        }
        //////////////////////////////////////////////////////////

        		//Function to add properties to JSON.
        function addProp(obj) {
            for (var p in obj) {
                if (obj.hasOwnProperty(p)) {
                    if (p == 'text') {                                       
                     }                                      
            else if (typeof obj[p] == 'object') {
                        addProp (obj[p]);
                }
                }
            }
        }

        //Download JSON.
        $('#getJson').on (""click"", function() {
            if ($('#ajax').is(':empty')) {
                alert('Create Tree!');
                return;
                }
            var s = $('div#ajax').jstree(true).get_json();
            //removeProp(s, 'icon');
            removeProp(s, 'li_attr');
            removeProp(s, 'a_attr');
            removeProp(s, 'state');
            //addProp(s[0].children);
            addProp(s);
            //s[0].ProductId = 'Prod';
            //s[0].ReleaseLabel = 'RLabel';
            //s[0].Generation = 'Gen';
            //s[0].Level = 'Level';
            //s[0].Tags = 'Tags';
            //s[0].Description = 'Descrip';
            var data = JSON.stringify(s);
            CreateKnowledgeMap(data);
        });
		$('#ajax1').on(""select_node.jstree"", function (e, data) { 
            var info = data.node.data;            
            });
		$('#ajax').on (""select_node.jstree"", function (e, data)
            {
            });
		$('#ajax').on (""copy_node.jstree"", function (e, data)
            {
            data.node.data = $.extend(true, {
                }, data.original.data);
        });

                    $(function () {
            var to = false;
            $('#searchKMapTree').keyup(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchKMapTree').val();
                    $('#ajax').jstree(true).search(v);
                }, 250);
            });

            $('#searchKMapTree').mousedown(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchKMapTree').val();
                    $('#ajax').jstree(true).search(v);
                }, 250);
            });

        });

        $(function () {
            var to = false;
            $('#searchModulesTree').keyup(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax1').jstree(true).search(v);
                }, 250);
            });

             $('#searchModulesTree').mousedown(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax1').jstree(true).search(v);
                }, 250);
            });

        });
        
        $(function () {
            var to = false;
            $('#searchModulesTree').keyup(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax2').jstree(true).search(v);
                }, 250);
            });

            $('#searchModulesTree').mousedown(function() {
                if (to) {
                    clearTimeout(to);
                }
                to = setTimeout(function() {
                    var v = $('#searchModulesTree').val();
                    $('#ajax2').jstree(true).search(v);
                }, 250);
            });

        });
        //Function to refresh tree to original state.
        function resetTree() {
            $('#ajax').jstree('refresh');
        }
</script>";
            // The returned text is one script element. It has to follow the body markup, because
            // the selectors in it look up elements that must already exist.
            return temp;
        }

        /// <summary>
        /// function to get the html for update knowledgeMap
        /// </summary>
        /// <param name="kMapItem">KnowledgeMap</param>
        /// <param name="learnItems">LearnItems</param>
        /// <param name="sharepointItems">SharePointItems</param>
        /// <returns>Html for knowledgeMap</returns>
        public string GetCreateTreeViewKnowledgeMap(KnowledgeMapItem kMapItem, List<LearnItem> learnItems, List<SharepointItem> sharepointItems = null)
        {
            // Builds the edit page header. Stylesheets come first, then jQuery, then jstree,
            // because jstree needs jQuery defined when it loads. The inline styles float the map
            // tree in a 50% .column and hide each .tabcontent pane until the tab script shows one.
            // The page title is written at the end of this header.
            String sHtmlDocument = CSSOpenSansFont + CSSBootstrap + CSSBentleyUILibrary + CSSCustom + CSSTreeViewStyle +
                                   JSJquery + KnowledgeMapTreeJs +
                                   GetJSCallbackMarkup("GetKnowledgeMapVideo", new List<string>() { "kMapJSON" }) + @"
    <style>
        html {
            margin: 0;
            padding: 0;
            font-size: 62.5%;
        }

        body {
            max-width: 2000px;
            min-height: 670px margin:0 auto;
            font-size: 14px;
            font-size: 1.4em;
        }

        h1 {
            font-size: 1.8em;
        }

        .demo {
            overflow: auto;
            border: 1px solid silver;
            min-height: 450px;
        }
        /* Create two equal columns that floats next to each other */
        .column {
            float: left;
            width: 50%;
            padding: 10px;
            height: 500px;
            overflow-y: auto;
        }
        /* Create two equal columns that floats next to each other */
        .column1 {
            float: left;
            width: 50%;
            padding: 10px;
            height: 450px;
            overflow-y: auto;
        }
        /* Clear floats after the columns */
        .row:after {
            content: "";
            display: table;
            clear: both;
        }
        .row1:after {
            content: "";
            display: table;
            clear: both;
        }
		.tab {
			overflow: hidden;
			border: 1px solid #ccc;
			background-color: #f1f1f1;
		}
		.tabcontent {
			display: none;
			padding: 6px 12px;
			border: 1px solid #ccc;
			border-top: none;
		}
		ul.tab {
			list-style-type: none;
			margin: 0;
			padding: 0;
			overflow: hidden;
			border: 1px solid #ccc;
			background-color: #f1f1f1;
		}
		ul.tab li {float: left;}
		ul.tab li a {
			display: inline-block;
			color: black;
			text-align: center;
			padding: 14px 16px;
			text-decoration: none;
			transition: 0.3s;
			font-size: 14px;
		}
		ul.tab li a:hover {
			background-color: #ddd;
		}
		ul.tab li a:focus, .active {
			background-color: #ccc;
		}
		.tabcontent {
			display: none;
			padding: 6px 12px;
			border: 1px solid #ccc;
			border-top: none;
		}
    </style>
<h1 align=""center"">Create tree for Knowledge Map</h1>";
            String sBody = string.Empty;
            try
            {
                // The body element ids tie it to the generated script. searchKMapTree,
                // searchModulesTree, ajax, ajax1, ajax2, getJson and getJsonSaveAs are all looked
                // up by id there, so renaming one here means renaming it in JSONForTreeView too.
                // The inline script clicks the first tab link as it loads, so the Learn Modules
                // pane is shown first. openCity hides every pane, clears the active class from the
                // links, then shows the named pane and marks the clicked link as active.
                sBody += @"
    
    <div style='width:100 %; display:table;'>
    <div style='display: table-row'>
    <div style='width: 50%; display: table-cell;'>
    <label for='Search'>Search Knowledge Map: </label>
    <input type=""text"" id=""searchKMapTree"" placeholder=""Search"" MaxLength=""200"">
    </div>
    <div padding-left: 50px; style = 'display: table-cell;'>
    <label for='Search'>Search Modules: </label>
    <input type=""text"" id=""searchModulesTree"" placeholder=""Search"" MaxLength=""200"">
    </div>
    </div>
    </div>

    <div class='demo'>
    <button align=""left"" onclick=""resetTree()"" style="" margin: 5; "">Reset Tree</button>
          <div class='row'>
        <div id=""ajax"" class=""column"" style='background-color:#aaa;'></div>
        <div class='row1' >
            <ul class='tab'>
			  <li><a class='tablinks' onclick=""openCity(event, 'learn')"">Learn Modules</a></li>
			  <li><a class='tablinks' onclick=""openCity(event, 'sharepoint')"">SharePoint Modules</a></li>
			</ul>
		</div>
        <div id='learn' class='tabcontent'>		  
          <p id = 'ajax1' class='column1' style='background-color:#bbb;'/>
		</div>
		<div id = 'sharepoint' class='tabcontent'>		  
		  <p id = 'ajax2' class='column1' style='background-color:#bbb;'/> 
		</div>		
       <script>
        document.getElementsByClassName('tablinks')[0].click()
			function openCity(evt, cityName) {
				var i, tabcontent, tablinks;
				tabcontent = document.getElementsByClassName(""tabcontent"");
                for ( i = 0; i < tabcontent.length; i++ )
                    {
                    tabcontent[i].style.display = ""none"";
                    }
                tablinks = document.getElementsByClassName(""tablinks"");
                for ( i = 0; i < tabcontent.length; i++ )
                    {
                    tablinks[i].className = tablinks[i].className.replace("" active"", '');
                    }
                document.getElementById(cityName).style.display = ""block"";
                evt.currentTarget.className += "" active"";
                }
        </script >
        </div>
        </div>
    <div align=""center"" style=""margin-bottom:10px"">
          <button id='getJson' align=""left"">Save To QA</button>
          <button id='getJsonSaveAs' align=""left"">Save As To QA</button>
    </div>";
                // The tree script is appended after the markup so that #ajax, #ajax1 and #ajax2
                // exist by the time the jstree set-up calls run. A null kMapItem is accepted and
                // gives the placeholder tree.
                sBody += JSONForTreeView(kMapItem, learnItems, sharepointItems);
                // Header and body are joined into the full document by the inherited
                // GetHTMLDocument, with video-container-white passed as its third argument.
                String sHTMLRecord = GetHTMLDocument(sHtmlDocument, sBody, "video-container-white");
                return sHTMLRecord;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// function to get the html for new knowledgeMap
        /// </summary>
        /// <param name="learnItems">LearnItems</param>
        /// <param name="sharepointItems">SharePointItems</param>
        /// <returns>Html for knowledgeMap</returns>
        public string GetCreateTreeViewKnowledgeMap(List<LearnItem> learnItems, List<SharepointItem> sharepointItems = null)
        {
            // Same header as the edit page, in the same load order, with jQuery before jstree and
            // the same inline styles and title.
            String sHtmlDocument = CSSOpenSansFont + CSSBootstrap + CSSBentleyUILibrary + CSSCustom + CSSTreeViewStyle +
                                   JSJquery + KnowledgeMapTreeJs +
                                   GetJSCallbackMarkup("GetKnowledgeMapVideo", new List<string>() { "kMapJSON" }) + @"
    <style>
        html {
            margin: 0;
            padding: 0;
            font-size: 62.5%;
        }

        body {
            max-width: 2000px;
            min-height: 670px margin:0 auto;
            font-size: 14px;
            font-size: 1.4em;
        }

        h1 {
            font-size: 1.8em;
        }

        .demo {
            overflow: auto;
            border: 1px solid silver;
            min-height: 450px;
        }
        /* Create two equal columns that floats next to each other */
        .column {
            float: left;
            width: 50%;
            padding: 10px;
            height: 500px;
            overflow-y: auto;
        }
        /* Create two equal columns that floats next to each other */
        .column1 {
            float: left;
            width: 50%;
            padding: 10px;
            height: 450px;
            overflow-y: auto;
        }
        /* Clear floats after the columns */
        .row:after {
            content: "";
            display: table;
            clear: both;
        }
        .row1:after {
            content: "";
            display: table;
            clear: both;
        }
		.tab {
			overflow: hidden;
			border: 1px solid #ccc;
			background-color: #f1f1f1;
		}
		.tabcontent {
			display: none;
			padding: 6px 12px;
			border: 1px solid #ccc;
			border-top: none;
		}
		ul.tab {
			list-style-type: none;
			margin: 0;
			padding: 0;
			overflow: hidden;
			border: 1px solid #ccc;
			background-color: #f1f1f1;
		}
		ul.tab li {float: left;}
		ul.tab li a {
			display: inline-block;
			color: black;
			text-align: center;
			padding: 14px 16px;
			text-decoration: none;
			transition: 0.3s;
			font-size: 14px;
		}
		ul.tab li a:hover {
			background-color: #ddd;
		}
		ul.tab li a:focus, .active {
			background-color: #ccc;
		}
		.tabcontent {
			display: none;
			padding: 6px 12px;
			border: 1px solid #ccc;
			border-top: none;
		}
    </style>
<h1 align=""center"">Create tree for Knowledge Map</h1>";
            String sBody = string.Empty;
            try
            {
                // Same layout as the edit page, but the tab handler is named openSite and there is
                // only the getJson button. The new-map script binds no Save As handler, so no
                // getJsonSaveAs element is needed.
                sBody += @"
    
    <div style='width:100 %; display:table;'>
    <div style='display: table-row'>
    <div style='width: 50%; display: table-cell;'>
    <label for='Search'>Search Knowledge Map: </label>
    <input type=""text"" id=""searchKMapTree"" placeholder=""Search"" MaxLength=""200"">
    </div>
    <div padding-left: 50px; style = 'display: table-cell;'>
    <label for='Search'>Search Modules: </label>
    <input type=""text"" id=""searchModulesTree"" placeholder=""Search"" MaxLength=""200"">
    </div>
    </div>
    </div>

    <div class='demo'>
    <button align=""left"" onclick=""resetTree()"" style="" margin: 5; "">Reset Tree</button>

        <div class='row'>
        <div id=""ajax"" class=""column"" style='background-color:#aaa;'></div>
        <div class='row1' >
            <ul class='tab'>
			  <li><a class='tablinks' onclick=""openSite(event, 'learn')"">Learn Modules</a></li>
			  <li><a  class='tablinks' onclick=""openSite(event, 'sharepoint')"">SharePoint Modules</a></li>
			</ul>
		</div>
        <div id='learn' class='tabcontent'>		  
          <p id = 'ajax1' class='column1' style='background-color:#bbb;'/>
		</div>
		<div id = 'sharepoint' class='tabcontent'>		  
		  <p id = 'ajax2' class='column1' style='background-color:#bbb;'/> 
		</div>		
        <script>
        document.getElementsByClassName('tablinks')[0].click()
			function openSite(evt, cityName) {
				var i, tabcontent, tablinks;
				tabcontent = document.getElementsByClassName(""tabcontent"");
                for ( i = 0; i < tabcontent.length; i++ )
                    {
                    tabcontent[i].style.display = ""none"";
                    }
                tablinks = document.getElementsByClassName(""tablinks"");
                for ( i = 0; i < tabcontent.length; i++ )
                    {
                    tablinks[i].className = tablinks[i].className.replace("" active"", '');
                    }
                document.getElementById(cityName).style.display = ""block"";
                evt.currentTarget.className += "" active"";
                }
        </script >
        </div>
        </div>
    <div align=""center"">
          <button id='getJson' align=""left"">Save To QA</button>
    </div>";
                // Appends the new-map script after the markup for the same reason: the tree
                // containers must already exist when jstree is set up on them.
                sBody += JSONForTreeView(learnItems, sharepointItems);
                // Wraps header and body with the inherited GetHTMLDocument, using the same
                // container argument as the edit page.
                String sHTMLRecord = GetHTMLDocument(sHtmlDocument, sBody, "video-container-white");
                return sHTMLRecord;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
