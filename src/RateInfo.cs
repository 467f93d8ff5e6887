/*
 * Stores the rate state in PlayerPrefs by reflection: ToString joins the writable properties'
 * values, each followed by ';', and Save writes that text encrypted under the encrypted Name.
 * Reload reverses this, parsing each piece back into its property as bool or int, and resets to
 * not rated with a zero count when nothing is saved.
 */
using UnityEngine;
using System.Reflection;
using System;

/// <summary>
/// Whether the player has rated the game, and how many starts were counted since the rate prompt
/// was last shown; saved in PlayerPrefs through Encryptor.
/// </summary>
public class RateInfo
{
    public string Name = "RateRunner";
    #region Proptey
    public bool Rated { get; set; }
    public int Count { get; set; }
    #endregion
    public override string ToString()
    {
        string res = string.Empty;
        PropertyInfo[] props = this.GetType().GetProperties();
        foreach (PropertyInfo item in props)
        {
            if (!item.CanWrite)
                continue;
            // With Rated true and Count 3 the result is "True;3;", so a later split gives a
            // trailing empty piece.
            res = res + item.GetValue(this, null).ToString() + ";";
        }
        return res;
    }
    public void Save()
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(this.ToString()));
        PlayerPrefs.Save();
    }

    public void Reload()
    {
        string mySt = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        if (mySt == string.Empty)
        {
            this.Rated = false;
            this.Count = 0;
            return;
        }
        mySt = Encryptor.Decrypt(mySt);
        // Piece i is read into property i, both in GetProperties order, so Save and Reload must
        // see the same properties.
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
                case "System.Int32":
                    props[i].SetValue(this, int.Parse(stt[i]), null);
                    break;
            }
        }
    }
}
