using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Reflection;

/// <summary>
/// Award.
/// </summary>
public class Award {
	private static Dictionary<string,int> awardTable;
	/// <summary>
	/// Gets or sets the object identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public int ID {
		get;set;
	}
	/// <summary>
	/// Gets or sets the amount.
	/// </summary>
	/// <value>The amount.</value>
	public int Amount{
		get;set;
	}
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Award"/> consume.
	/// </summary>
	/// <value><c>true</c> if consume; otherwise, <c>false</c>.</value>
	public bool Consume{
		get;set;
	}
	/// <summary>
	/// Gets or sets the description.
	/// </summary>
	/// <value>The description.</value>
	public string Desc{
		get;set;
	}
	/// <summary>
	/// Name is a field, not a property, so it is never written into the saved record. It only
	/// chooses the preferences key.
	/// </summary>
	public string Name="AWRunner";
	public Award(){
		ID = 0;
		Amount = 0;
		Consume = false;
		Desc = string.Empty;
	}
	/// <summary>
	/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:Award"/>.
	/// </summary>
	/// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:Award"/>.</returns>
	public override string ToString(){
		string res = string.Empty;
		PropertyInfo[] properties = this.GetType().GetProperties();
		foreach(PropertyInfo prop in properties){
			// Each property is written as its text plus ';'. For example, ID 3, Amount 50, Consume
			// false and Desc "x" give "3;50;False;x;".
			res+=prop.GetValue(this,null).ToString()+";";
		}
		return res;
	}
	/// <summary>
	/// Save this instance.
	/// </summary>
	public void Save(){
		// The key is the encrypted Name, so records with the same Name overwrite each other.
		PlayerPrefs.SetString(Encryptor.Encrypt(Name),Encryptor.Encrypt(this.ToString()));
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Relaod this instance.
	/// </summary>
	public void Relaod(){
		string temp = PlayerPrefs.GetString(Encryptor.Encrypt(Name),string.Empty);
		// If nothing is stored, the current values stay unchanged.
		if(temp==string.Empty)return;
		temp = Encryptor.Decrypt(temp);
		// Fields are matched to properties by position, so this relies on GetProperties returning
		// the same order here as in ToString. A ';' inside Desc would shift every later field.
		string[] tempcon = temp.Split(new char[]{';'});
		PropertyInfo[] pros = this.GetType().GetProperties();
		for(int i=0;i<pros.Length;i++){
			switch (pros[i].PropertyType.FullName) {
			case "System.Boolean":
				pros[i].SetValue(this,Boolean.Parse(tempcon[i]),null);
				break;
			case "System.Byte":
				pros[i].SetValue(this,Byte.Parse(tempcon[i]),null);
				break;
			case "System.Char":
				pros[i].SetValue(this,Char.Parse(tempcon[i]),null);
				break;
			case "System.DateTime":
				pros[i].SetValue(this,DateTime.Parse(tempcon[i]),null);
				break;
			case "System.Decimal":
				pros[i].SetValue(this,Decimal.Parse(tempcon[i]),null);
				break;
			case "System.Double":
				pros[i].SetValue(this,Double.Parse(tempcon[i]),null);
				break;
			case "System.Int32":
				pros[i].SetValue(this,Int32.Parse(tempcon[i]),null);
				break;
			case "System.Single":
				pros[i].SetValue(this,Single.Parse(tempcon[i]),null);
				break;
			case "System.String":
				pros[i].SetValue(this,tempcon[i],null);
				break;
			// Property types not listed here keep their current value.
			default:
				break;
			}
		}
	}
}
