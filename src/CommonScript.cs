/*
 * Declares shared enumerations for the game: value scales, screen positions, store markets, day
 * and night, scenes, fades, UI states, axes, comparisons, environment modes, window kinds,
 * parameter types, currencies and self-or-parent targets. mainEvents uses Scale for
 * PublicDataControl.CurrentScale and TypeWindow in its escape handling.
 */
using UnityEngine;

public enum Scale
{
	_1,
	_10,
	_100,
	_1000,
	_10000
}

public enum Position
{
    Middle,
    Bottom,
    Bottom02
}

public enum Market
{
    Bazar,
    Cando,
    IranApps,
    Myket,
    None
}

public enum DayNightStatus
{
    Day,
    Night
}

public enum OurScenes
{
    None,
    Main,
    Intro
}

public enum FadeType
{
    FadeIn,
    FadeOut
}

public enum State
{
    Active,
    Disable,
    Fill
}
public enum Direction
{
    X,
    Y,
    Z
}
public enum CheckState
{
    Equal,
    Less,
    Greater
}
public enum TypeOfEnvironmentGenerate
{
    Generate,
    Translate
}
public enum TypeWindow
{
    Scene,
    Root,
    Inner,
    Pause
}
public enum TypeParameters
{
    Float,
    Bool,
    Int
}

/// <summary>
/// The byte backing stores each Currency in one byte, with Coin as 0 and Gem as 1.
/// </summary>
public enum Currency : byte
{
    Coin,
    Gem
};

public enum SelfOrParent
{
	Self,
	Parent,
    ParentOfParent
}
