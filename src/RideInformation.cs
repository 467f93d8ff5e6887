/*
 * Per-ride shop record whose Buy, Use and Desc properties persist in PlayerPrefs. ToString joins
 * every public property value with semicolons. Save stores that text, encrypted, under the
 * encrypted Name. Reload reads it back, decrypts it, and SetProp assigns the parts to the
 * properties in the same order. Public fields such as Prices, reusePrice and reuseTime are not
 * properties, so they are never saved.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RideInformation
{
    #region PropertyForSave
    public string Name;
    /// <summary>
    /// Only these three auto-properties take part in the save text; everything else in the class is
    /// a field.
    /// </summary>
    public bool Buy { get; set; }
    public bool Use { get; set; }
    public string Desc{ get; set; }
    public GameObject RidesShow;
    public string Description;
   public SellPrice Prices;
    public float reusePrice;
    public float reuseTime;
    #endregion
    public override string ToString()
        {
            string ToEncrypt=string.Empty;
        // Copies Description into Desc first, so the saved text always carries the current
        // inspector description.
        Desc = Description;
        System.Reflection.PropertyInfo[] props = this.GetType().GetProperties();
            // Each value is followed by a semicolon: Buy true, Use false and Desc Fast give
            // True;False;Fast;.
            foreach (var P in props)
                ToEncrypt += P.GetValue(this, null) + ";";

            return ToEncrypt;
        }
        public void Reload()
        {
            // A missing key returns the empty default, which marks a ride that has never been
            // saved.
            string ToSet = PlayerPrefs.GetString(Encryptor.Encrypt(this.Name), string.Empty);

            if (ToSet == string.Empty)
            {
                // First run for this ride: it defaults to not bought and not in use, saves that,
                // then reads it back so the same parsing path runs.
                this.Buy = false;
                this.Use = false;
                this.Save();//This Will Encrypt
                ToSet = Encryptor.Decrypt(PlayerPrefs.GetString(Encryptor.Encrypt(this.Name), Encryptor.Encrypt(this.ToString())));

            }
            else
            {
                ToSet = Encryptor.Decrypt(ToSet);
            }


            SetProp(ToSet);
        }
        public void Save()
        {
            PlayerPrefs.SetString(Encryptor.Encrypt(this.Name), Encryptor.Encrypt(this.ToString()));
            PlayerPrefs.Save();
        }
        public string GetSaveString()
        {
            return this.ToString();
        }
        private void SetProp(string ToCreate)
        {
            // Parts are matched to properties by index, which relies on GetProperties returning
            // the same order here as in ToString. The trailing semicolon leaves one extra empty
            // part that is never read.
            string[] Prop = ToCreate.Split(';');
            var PropertiesCollection = this.GetType().GetProperties();

            for (int i = 0; i < PropertiesCollection.Length; i++)
            {
                switch (PropertiesCollection[i].PropertyType.FullName)
                {
                    // Parses the True or False text that ToString wrote.
                    case "System.Boolean":
                        PropertiesCollection[i].SetValue(this, bool.Parse(Prop[i]), null);
                        break;

                    case "System.Byte":
                        PropertiesCollection[i].SetValue(this, byte.Parse(Prop[i]), null);
                        break;

                    case "System.Char":
                        PropertiesCollection[i].SetValue(this, char.Parse(Prop[i]), null);
                        break;

                    case "System.DateTime":
                        PropertiesCollection[i].SetValue(this, DateTime.Parse(Prop[i]), null);
                        break;

                    case "System.Decimal":
                        PropertiesCollection[i].SetValue(this, decimal.Parse(Prop[i]), null);
                        break;

                    case "System.Double":
                        PropertiesCollection[i].SetValue(this, double.Parse(Prop[i]), null);
                        break;

                    case "System.Int32":
                        PropertiesCollection[i].SetValue(this, int.Parse(Prop[i]), null);
                        break;

                    case "System.Single":
                        PropertiesCollection[i].SetValue(this, float.Parse(Prop[i]), null);
                        break;

                    // String properties such as Desc fall through here and are not restored; Desc
                    // is refilled from Description on the next ToString.
                    default:
                        break;
                }
            }
        }
    }
