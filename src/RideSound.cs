using UnityEngine;
using System;
/// <summary>
/// کلاس ایجاد صدا هنگام بازی
/// </summary>
[Serializable]
public class RideSound
{
    /// <summary>
    /// مسیر فایل صوتی
    /// </summary>
    public AudioClip[] Sounds;
}
