/*
 * Holds the game's coin and gem amounts plus a few counters, and persists them in PlayerPrefs
 * under Name as an Encryptor-encrypted string. ToString joins every public property's value with
 * semicolons, and SetProp reads the pieces back by position, so Reload restores whatever Save
 * wrote. Coin and Gem are kept internally shifted by a random base. CurrentScale sets a multiplier
 * that converts the double amounts to the whole numbers shown and back. Each constructor makes the
 * new object the shared PDC.
 */
using UnityEngine;
using System;
using System.Reflection;


/// <summary>
/// برای ذخیره اطلاعات عمومی بازی
/// شامل ، تعداد سکه
/// تعداد جم
/// به صورت رمز گذاری شده
/// این کلاس ميتواند بازخواني شود و در زمان ذخيره اطلاعات جديد را روی داده قبلی اضافه ميكند
/// </summary>
public class PublicDataControl
{
    public static PublicDataControl PDC;

    private Scale currentScale;
    private int scale;
    private double baseCoin;
    private double baseGem;

    /// <summary>
    /// نام كليد ذخيره اطلاعات عمومي
    /// </summary>
    public string Name = "oUno6w";
    /// <summary>
    /// تعداد سكه بازي
    /// </summary>
    private double coin;
    /// <summary>
    /// تعداد جم بازي
    /// </summary>
    private double gem;
    public PublicDataControl()
    {
        // Random bases between 1000 and 10000 are chosen per instance; the stored fields are
        // offset by them while Coin and Gem report the unshifted amount.
        baseCoin = UnityEngine.Random.Range(1000f, 10000f);
        baseGem = UnityEngine.Random.Range(1000f, 10000f);

        PDC = this;
    }

    public PublicDataControl(string ToCreate)
    {
        // This constructor leaves baseCoin and baseGem at 0, so the fields hold the amounts
        // unshifted.
        PDC = this;
        SetProp(ToCreate);
    }

    public static bool FirstTime = true;

    public double Coin
    {
        get
        {
            // A field still at 0 reads as 0 rather than minus the base; otherwise the base is
            // removed, so a base of 2500 and a field of 2505 give 5.
            if (coin == 0)
                return coin;
            else
                return coin - baseCoin;
        }
        set { coin = baseCoin + value; }
    }

    public double Gem
    {
        get
        {
            if (gem == 0)
                return gem;
            else
                return gem - baseGem;
        }
        set { gem = baseGem + value; }
    }

    public float ServerVersion { get; set; }

    public double HS { get; set; }

    public int GameCount { get; set; }

    public bool setComment { get; set; }

    public bool SaveInServer { get; set; }

    public override string ToString()
    {
        string st = string.Empty;
        foreach (PropertyInfo property in this.GetType().GetProperties())
        {
            st += property.GetValue(this, null).ToString() + ";";
        }
        return st;
    }

    public void Reload()
    {
        string st = PlayerPrefs.GetString(Name, string.Empty);
        //اگر سیستم در حال اجرا برای بار نخست باشد کدهای زیر اجرا خواهد شد
        if (st == string.Empty)
        {

            Coin = 5;
            Gem = 0.4f;
            Save();
            // Save has just written this key, so the encrypted string it stored is read back here.
            st = Encryptor.Decrypt(PlayerPrefs.GetString(Name, Encryptor.Encrypt(this.ToString())));
        }
        else
        {
            st = Encryptor.Decrypt(st);
        }
        SetProp(st);
    }

    public void Save()
    {
        // ToString writes Coin and Gem through their getters, so the random base is not saved and
        // a later load adds the current instance's base again.
        PlayerPrefs.SetString(Name, Encryptor.Encrypt(this.ToString()));

        PlayerPrefs.Save();
    }

    public string GetSaveString()
    {
        return this.ToString();
    }

    /// <summary>
    /// مقادير را نكلاس تنظيم ميكند اين متد طي بازخواني و يا بازيابي اجرا ميشود
    /// </summary>
    private void SetProp(string ToCreate)
    {
        string[] st = ToCreate.Split(';');
        PropertyInfo[] properties = this.GetType().GetProperties();
        // The i-th piece goes to the i-th property from the same GetProperties listing that
        // ToString used; types not listed, such as the Scale enum of CurrentScale, are skipped but
        // still use up their position.
        for (int i = 0; i < properties.Length; i++)
        {
            switch (properties[i].PropertyType.FullName)
            {
                case "System.Boolean":
                    properties[i].SetValue(this, bool.Parse(st[i]), null);
                    break;
                case "System.Byte":
                    properties[i].SetValue(this, byte.Parse(st[i]), null);
                    break;
                case "System.Char":
                    properties[i].SetValue(this, char.Parse(st[i]), null);
                    break;
                case "System.DateTime":
                    properties[i].SetValue(this, DateTime.Parse(st[i]), null);
                    break;
                case "System.Decimal":
                    properties[i].SetValue(this, decimal.Parse(st[i]), null);
                    break;
                case "System.Double":
                    properties[i].SetValue(this, double.Parse(st[i]), null);
                    break;
                case "System.Int32":
                    properties[i].SetValue(this, int.Parse(st[i]), null);
                    break;
                case "System.Single":
                    properties[i].SetValue(this, float.Parse(st[i]), null);
                    break;
                default:
                    break;
            }
        }
    }

    public Scale CurrentScale
    {
        get { return currentScale; }
        // Only this setter assigns scale, so it stays 0, and every converted amount is 0, until
        // CurrentScale is set.
        set
        {
            currentScale = value;
            switch (value)
            {
                case Scale._1:
                    scale = 1;
                    break;
                case Scale._10:
                    scale = 10;
                    break;
                case Scale._100:
                    scale = 100;
                    break;
                case Scale._1000:
                    scale = 1000;
                    break;
                case Scale._10000:
                    scale = 10000;
                    break;
            }
        }
    }

    public int getCurrentScale(double value)
    {
        switch (currentScale)
        {
            case Scale._1:
                // Multiplies by scale and rounds to the nearest whole number: with Scale._100, a
                // Coin of 5 gives 500 and a Gem of 0.4f, widened to about 0.4000000059604645,
                // gives 40.
                return Mathf.RoundToInt((float)(value * scale));
            case Scale._10:
                return (int)Math.Round((value * scale), 0);
            case Scale._100:
                return (int)Math.Round((value * scale), 0);
            case Scale._1000:
                return (int)Math.Round((value * scale), 0);
            case Scale._10000:
                return (int)Math.Round((value * scale), 0);
            default:
                return Mathf.RoundToInt((float)(value * scale));
        }
    }

    public int GetCoinReal()
    {
        return getCurrentScale(Coin);
    }

    public int GetGemReal()
    {
        return getCurrentScale(Gem);
    }

    public double RealScaleToCurrentScale(int value)
    {
        // Reverses getCurrentScale by dividing by the factor: with Scale._100, an input of 250
        // gives 2.5.
        switch (currentScale)
        {
            case Scale._1:
                return value;
            case Scale._10:
                return (double)value / 10;
            case Scale._100:
                return (double)value / 100;
            case Scale._1000:
                return (double)value / 1000;
            case Scale._10000:
                return (double)value / 10000;
            default:
                return value;
        }
    }

    public void AddGem(int Count)
    {
        // Reads Gem through its getter and writes it back through its setter, so the base offset
        // is removed and re-added around the addition.
        Gem += RealScaleToCurrentScale(Count);
    }

    public void AddCoin(int Count)
    {
        Coin += RealScaleToCurrentScale(Count);
    }
}
