/*
 * Holds one peek result: a numeric id, a feature string, a version and a license type kept as an
 * untyped Enum. The full constructor rejects a null feature string with CLIENT_BADARG. The
 * parameterless one leaves features null, version empty and the type null.
 */
using System;
using Bentley.SelectServer.ManagedClient;

public class PeekInfo
    {
    private int m_id;
    private string m_features;
    private string m_version;
    private Enum m_type;

    public int Id
        {
        get { return m_id; }
        set { m_id = value; }
        }
    public string Features
        {
        get { return m_features; }
        set { m_features = value; }
        }
    public string Version
        {
        get { return m_version; }
        set { m_version = value; }
        }
    public Enum licenseType
        {
        get { return m_type; }
        set { m_type = value; }
        }

    /// <summary>
    /// Only features is checked; version and type may be null and are stored as given.
    /// </summary>
    public PeekInfo(int id, string features, string version, Enum type)
        {
        if (features == null)
            {
            throw new LicenseClientException(StatusInt.CLIENT_BADARG);
            }
        m_id = id;
        m_features = features;
        m_version = version;
        m_type = type;
        }

    public PeekInfo()
        {
        m_id = 0;
        m_version = String.Empty;
        m_features = null;
        }
    }
