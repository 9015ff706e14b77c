/*
 * Deserialization filter that accepts every schema and rejects every class and property, but
 * records the last class name offered so the caller can read it afterward from ClassName.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

class GetClassNameFilter : Bentley.ECObjects.XML.IECDeserializationFilter
    {
    private String m_className;

    public virtual bool AcceptableClass(IECSchema schema, String className)
        {
        m_className = className;
        return false;
        }

    public virtual bool AcceptableProperty(IECNamedValueContainer container, String propertyName)
        {
        return false;
            }

    public virtual bool AcceptableSchema(IECSchema ecSchema)
        {
        return true;
        }

    public String ClassName
        {
        get { return m_className; }
        }
    }
