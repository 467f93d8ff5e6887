/*
 * Saves the writable public properties of Profile and HistoryBuy to PlayerPrefs as one ';'-joined
 * string, with both key (the Name field) and value passed through Encryptor.Encrypt. Relaod reads
 * the string back, decrypts and splits it, and parses each piece by its property's type. The index
 * i is used both in the GetProperties array and in the split pieces, so loading depends on
 * GetProperties returning the properties in the same order as when the string was saved. Two small
 * classes carry upload success and error text.
 */
using UnityEngine;
using System.Reflection;
using System;

public class Profile
{
    
    public string Name = "ProfileRunner";
    #region Proptey
    public string UserName { get; set; }
    public string Email { get; set; }
    public bool SendToServer { get; set; }
    #endregion
    /// <summary>
    /// Name is a field, so GetProperties leaves it out. Example: UserName "a", Email "b",
    /// SendToServer false gives "a;b;False;", and the trailing ';' stays.
    /// </summary>
    public override string ToString()
    {
        string res = string.Empty;
        PropertyInfo[] props = this.GetType().GetProperties();
        foreach (PropertyInfo item in props)
        {
            if (!item.CanWrite)
                continue;
            res = res + Convert.ToString(item.GetValue(this, null)) + ";";
        }
        return res;
    }
    public void Save() 
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(this.ToString()));
        PlayerPrefs.Save();
    }
    
    public void Relaod() 
    {
        string mySt = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        // With nothing saved, UserName and Email become empty and SendToServer keeps its current
        // value.
        if (mySt == string.Empty)
        {
            this.UserName = Email = string.Empty;
            return;
        }
        mySt = Encryptor.Decrypt(mySt);
        // Values must not contain ';', because an extra split would shift every later piece onto
        // the wrong property.
        string[] stt = mySt.Split(';');
        PropertyInfo[] props = this.GetType().GetProperties();
        for (int i = 0; i < props.Length; i++)
        {

            if (!props[i].CanWrite)
                continue;
            // bool.Parse accepts the "True"/"False" text that Convert.ToString wrote; property
            // types not listed here are left unchanged.
            switch (props[i].PropertyType.FullName)
            {
                case "System.Boolean":
                    props[i].SetValue(this, bool.Parse(stt[i]), null);
                    break;
                case "System.Byte":
                    props[i].SetValue(this, byte.Parse(stt[i]), null);
                    break;
                case "System.Char":
                    props[i].SetValue(this, char.Parse(stt[i]), null);
                    break;
                case "System.DateTime":
                    props[i].SetValue(this, DateTime.Parse(stt[i]), null);
                    break;
                case "System.Decimal":
                    props[i].SetValue(this, decimal.Parse(stt[i]), null);
                    break;
                case "System.Double":
                    props[i].SetValue(this, double.Parse(stt[i]), null);
                    break;
                case "System.Int32":
                    props[i].SetValue(this, int.Parse(stt[i]), null);
                    break;
                case "System.Single":
                    props[i].SetValue(this, float.Parse(stt[i]), null);
                    break;
                case "System.String":
                    props[i].SetValue(this, stt[i], null);
                    break;
            }
        }
    }
}

public class HistoryBuy
{
    public string Name = "HBRunner";
    #region Proptey
    public string History { get; set; }
    public bool SendToServer { get; set; }
    #endregion
    public override string ToString()
    {
        string res = string.Empty;
        PropertyInfo[] props = this.GetType().GetProperties();
        foreach (PropertyInfo item in props)
        {
            if (!item.CanWrite)
                continue;
            res = res + Convert.ToString(item.GetValue(this, null)) + ";";
        }
        // Unlike Profile, the trailing ';' is cut off, so History "h" with SendToServer true saves
        // as "h;True".
        return res.Substring(0, res.Length - 1);
    }
    public void Save()
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(this.ToString()));
        PlayerPrefs.Save();
    }

    public void Relaod()
    {
        string mySt = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        if (mySt == string.Empty)
        {
            // Only History is reset when nothing is saved; SendToServer keeps its current value.
            this.History = string.Empty;
            return;
        }
        mySt = Encryptor.Decrypt(mySt);
        string[] stt = mySt.Split(';');
        PropertyInfo[] props = this.GetType().GetProperties();
        for (int i = 0; i < props.Length; i++)
        {

            if (!props[i].CanWrite)
                continue;
            switch (props[i].PropertyType.FullName)
            {
                case "System.Boolean":
                    props[i].SetValue(this, bool.Parse(stt[i]), null);
                    break;
                case "System.Byte":
                    props[i].SetValue(this, byte.Parse(stt[i]), null);
                    break;
                case "System.Char":
                    props[i].SetValue(this, char.Parse(stt[i]), null);
                    break;
                case "System.DateTime":
                    props[i].SetValue(this, DateTime.Parse(stt[i]), null);
                    break;
                case "System.Decimal":
                    props[i].SetValue(this, decimal.Parse(stt[i]), null);
                    break;
                case "System.Double":
                    props[i].SetValue(this, double.Parse(stt[i]), null);
                    break;
                case "System.Int32":
                    props[i].SetValue(this, int.Parse(stt[i]), null);
                    break;
                case "System.Single":
                    props[i].SetValue(this, float.Parse(stt[i]), null);
                    break;
                case "System.String":
                    props[i].SetValue(this, stt[i], null);
                    break;
            }
        }

    }
}

/// <summary>
/// Carries the result of a profile upload to OnDoneUploadProfile; UploadEventArgs below holds the
/// same fields for the other requests.
/// </summary>
public class UploadEventArgsProfile
{
    public string ErrorMessage;
    public bool Success;
}
public class UploadEventArgs
{
    public string ErrorMessage;
    public bool Success;
}
