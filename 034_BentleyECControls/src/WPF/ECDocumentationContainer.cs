using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Class to store all information that is parsed from the banners attached to symbols
    /// </summary>
    public class ECDocumentationContainer
        {
        private string m_symbolSet;
        private string m_symbolName;
        private string m_returns;
        private string m_description;
        private string m_exampleExpression;
        private string m_exampleResult;
        private IList<ECDocumentationParameter> m_parameters;
        private string m_fullDocumentation;

        /// <summary>
        /// basic constructor
        /// </summary>
        public ECDocumentationContainer()
            {}

        /// <summary>
        /// Constructs a full <see cref="ECDocumentationContainer"/>, along wita its parameters
        /// </summary>
        public ECDocumentationContainer(string symbolSet, string symbolName, string returns, string description, string exampleExpression, string exampleResult, params ECDocumentationParameter[] parameters) :
            this(symbolSet, symbolName, returns, description, exampleExpression, exampleResult, (IEnumerable<ECDocumentationParameter>) parameters)
            {}

        /// <summary>
        /// Constructs a full <see cref="ECDocumentationContainer"/>, along wita its parameters
        /// </summary>
        public ECDocumentationContainer(string symbolSet, string symbolName, string returns, string description, string exampleExpression, string exampleResult, IEnumerable<ECDocumentationParameter> parameters)
            {
            SymbolSet = symbolSet;
            SymbolName = symbolName;
            Returns = returns;
            Description = description;
            ExampleExpression = exampleExpression;
            ExampleResult = exampleResult;
            foreach (ECDocumentationParameter parameter in parameters)
                {
                // Adding to the list does not trigger regeneration, so FullDocumentation is
                // rebuilt once after all parameters passed to this constructor are added.
                Parameters.Add(parameter);
                }
            GenerateNewDocumentationString();
            }

        /// <summary>
        /// Constructs an <see cref="ECDocumentationContainer"/> from another one
        /// </summary>
        public ECDocumentationContainer(ECDocumentationContainer container)
            {
            // Parameters is copied by reference, so the new container and the source share one
            // list. Adding to one adds to both.
            SymbolSet = container.SymbolSet;
            SymbolName = container.SymbolName;
            Returns = container.Returns;
            Description = container.Description;
            ExampleExpression = container.ExampleExpression;
            ExampleResult = container.ExampleResult;
            Parameters = container.Parameters;
            }

        /// <summary>
        /// Rebuilds FullDocumentation from the current fields. Every setter calls this, so during
        /// construction it runs once per assigned field, on partial data. An empty SymbolSet is
        /// shown as "this.". For example, Returns "int", SymbolSet "Math", SymbolName "Max" and
        /// parameters (int a, int b) produce "int Math.Max(int a, int b)" followed by the
        /// description and one tab-indented line per parameter.
        /// </summary>
        private void GenerateNewDocumentationString()
            {
            if (SymbolSet.Length == 0)
                FullDocumentation = Returns + @" this." + SymbolName + @"(";
            else
                FullDocumentation = Returns + @" " + SymbolSet + @"." + SymbolName + @"(";
            
            string parameterInfo = "";
            for (int i = 0; i < Parameters.Count; i++)
                {
                FullDocumentation = FullDocumentation + Parameters[i].ParameterType + " " + Parameters[i].Name;
                parameterInfo += "\t" + Parameters[i].Name + ": " + Parameters[i].Description;

                if (i + 1 < Parameters.Count)
                    {
                    FullDocumentation += ", ";
                    parameterInfo += Environment.NewLine;
                    }
                }

            FullDocumentation = FullDocumentation + ")" + Environment.NewLine + Description;

            if (Parameters.Count > 0)
                FullDocumentation = FullDocumentation + Environment.NewLine + parameterInfo;
            // ExampleResult is stored but never appears in the generated text.
            if (ExampleExpression.Length > 0)
            {
                // this is necessary for some strange reason... WPF tooltip doesn't like when FullDocumentation is reassigned directly?
                string temp = FullDocumentation;
                FullDocumentation = temp + Environment.NewLine + Environment.NewLine + LocalizedStrings.Example + Environment.NewLine + "\t" + ExampleExpression;
            }
            }

        /// <summary>
        /// The Symbol set of the symbol
        /// </summary>
        public string SymbolSet
            {
            get 
                {
                // Every string getter here returns "" in place of null, so callers can read Length
                // without a null check.
                if (null == m_symbolSet) m_symbolSet = "";
                return m_symbolSet;
                }
            set
                {
                // A null value is ignored and the previous value is kept. This applies to every
                // setter in this class.
                if (null != value)
                    {
                    m_symbolSet = value;
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// The Symbol name of the symbol
        /// </summary>
        public string SymbolName
            {
            get
                {
                if (null == m_symbolName) m_symbolName = "";
                return m_symbolName;
                }
            set
                {
                if (null != value)
                    {
                    m_symbolName = value;
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// The return type of the symbol
        /// </summary>
        public string Returns
            {
            get
                {
                if(null == m_returns) m_returns = "";
                return m_returns;
                }

            set
                {
                if(null != value)
                    {
                    m_returns = value;
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// The Description of the symbol
        /// </summary>
        public string Description
            {
            get
                {
                if(null == m_description) m_description = "";
                return m_description;
                }

            set
                {
                if(null != value)
                    {
                    // Parameters might have strange spacings that make scripting verbose
                    m_description = Regex.Replace(value, @"\s+", " ");
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// The ExampleExpression attached to the the symbol
        /// </summary>
        public string ExampleExpression
            {
            get
                {
                if (null == m_exampleExpression) m_exampleExpression = "";
                return m_exampleExpression;
                }
            set
                {
                if(null != value)
                    {
                    m_exampleExpression = value;
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// The ExampleResult attached to the symbol
        /// </summary>
        public string ExampleResult
            {
            get
                {
                if (null == m_exampleResult) m_exampleResult = "";
                return m_exampleResult;
                }
            set
                {
                if (null != value)
                    {
                    m_exampleResult = value;
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// The <see cref="ECDocumentationParameter"/>s that make up the symbol
        /// </summary>
        public IList<ECDocumentationParameter> Parameters
            {
            // The getter creates the list on demand. Items added to it do not regenerate
            // FullDocumentation.
            get
                {
                if (null == m_parameters) m_parameters = new List<ECDocumentationParameter>();
                return m_parameters;
                }

            private set
                {
                if (null != value)
                    {
                    m_parameters = value;
                    GenerateNewDocumentationString();
                    }
                }
            }

        /// <summary>
        /// Gets the full documentation string parsed from the banner
        /// </summary>
        public string FullDocumentation
            {
            get 
                {
                if (null == m_fullDocumentation) m_fullDocumentation = "";
                return m_fullDocumentation;
                }
            // This is overwritten on any other property change, so a value set directly does not
            // survive.
            set
                {
                if (null != value)
                    {
                    m_fullDocumentation = value;
                    }
                }
            }
        }
    }
