/*
 * Serializable width and height pair, both defaulting to zero.
 */
using System;
using UnityEngine;
[Serializable]
public class PictureSize
{

    public int Width = 0;
    public int Height = 0;

}
