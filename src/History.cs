using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// برای ذخیره اطلاعات 
/// این کلاس ميتواند بازخواني شود و در زمان ذخيره اطلاعات جديد را روی داده قبلی اضافه ميكند
/// </summary>
public class History
{
    /// <summary>
    /// نام كليد ذخيره اطلاعات عمومي
    /// </summary>
    public string Name = "History";

    /// <summary>
    /// بهترین رکورد امتیاز بازی
    /// </summary>
    public int BestScore { get; set; }
    /// <summary>
    /// ذخیره سازی کل متراژ طی بازی
    /// </summary>
    public int TotalMeter { get; set; }
    /// <summary>
    /// ذخیره سازی کل سکه جمع شده طی بازی
    /// </summary>
    public int TotalCoin { get; set; }
    /// <summary>
    /// ذخیره سازی کل جم جمع شده طی بازی
    /// </summary>
    public int TotalGem { get; set; }
    /// <summary>
    /// بهترین متراژ طی بازی
    /// </summary>
    public int BestMeter { get; set; }
    /// <summary>
    /// برای بررسی کی کاربر در سرور ذخیره سازی شده اند
    /// فعلا قابلیت برای آن با وجود احراز هوت اجرا نشده است
    /// </summary>
    public bool SaveInServer { get; set; }

    /// <summary>
    /// فراخوانی اطلاعات
    /// </summary>
    public void Reload()
    {
        // The key is the encrypted Name, so data is read and written under the same encrypted key
        // as in Save.
        string st = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        //اگر سیستم در حال اجرا برای بار نخست باشد کدهای زیر اجرا خواهد شد
        if (st == string.Empty)
        {
            // First run: default values are saved. The read-back below uses the plain Name key,
            // not the encrypted one, so it returns the fallback, which is the same text encrypted.
            Save();
            st = Encryptor.Decrypt(PlayerPrefs.GetString(Name, Encryptor.Encrypt(this.ToString())));
        }
        else
        {
            st = Encryptor.Decrypt(st);
        }

        // Fields are applied by position in the order of the public properties, matching ToString.
        SetProp(st);
    }

    /// <summary>
    /// ذخیره سازی اطلاعات
    /// </summary>
    public void Save()
    {
        // Both the key and the value are encrypted.
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(this.ToString()));

        PlayerPrefs.Save();
    }

    /// <summary>
    /// گرفتن رشته کاراکتری اطلاعات برای ذخیره سازی در سرور
    /// </summary>
    public string GetSaveString()
    {
        return this.ToString();
    }

    /// <summary>
    /// مقادير را نكلاس تنظيم ميكند اين متد طي بازخواني و يا بازيابي اجرا ميشود
    /// </summary>
    private void SetProp(string ToCreate)
    {
        // Fields are matched to properties by index. Fewer fields than properties throws, and
        // unlisted types are skipped.
        string[] st = ToCreate.Split(';');
        PropertyInfo[] properties = this.GetType().GetProperties();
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
                case "System.String":
                    properties[i].SetValue(this, st[i], null);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Writes each public property followed by ';'. The order and count must match what SetProp
    /// expects when reading.
    /// </summary>
    public override string ToString()
    {
        string st = string.Empty;
        foreach (PropertyInfo property in this.GetType().GetProperties())
        {
            st += property.GetValue(this, null).ToString() + ";";
        }
        return st;
    }
}
