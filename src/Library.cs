using UnityEngine;

/// <summary>
/// Static helpers, except GetWorldPosition, which is an instance method and so needs a Library
/// instance.
/// </summary>
public class Library
{
    #region Basic Proportion
    /// <summary>
    /// Calculates the linear interpolation value between 'From' and 'To' over a specified 'Duration', considering Time.deltaTime and Time.timeScale.
    /// </summary>
    /// <param name="from">The starting value to interpolate from.</param>
    /// <param name="to">The ending value to interpolate towards.</param>
    /// <param name="duration">The duration over which to perform the interpolation.</param>
    /// <returns>The linear interpolation value.</returns>
    public static float Lerp(float from, float to, float duration)
    {
        // A zero duration returns the whole distance as a single step, so the caller finishes in
        // one frame instead of dividing by zero.
        if (duration == 0f)
        {
            return Mathf.Abs(from - to);
        }

        // While timeScale is 0 deltaTime is 0 too, and 1 / timeScale would make the step NaN, so
        // nothing moves until time runs again.
        if (Time.timeScale == 0f)
        {
            return 0f;
        }

        // Per-frame step, always non-negative. Example: 0 to 10 over 2 seconds at deltaTime 0.02
        // and timeScale 1 gives 10 / 2 * 0.02 = 0.1. Multiplying by the inverse of timeScale
        // cancels the scaling already in deltaTime, so the step follows real time.
        return Mathf.Abs(from - to) / duration * Time.deltaTime * (1 / Time.timeScale);
    }

    /// <summary>
    /// Performs a linear interpolation (lerp) between two values, considering the difference in time.
    /// </summary>
    /// <param name="from">The starting value of the interpolation.</param>
    /// <param name="to">The ending value of the interpolation.</param>
    /// <param name="duration">The duration of the interpolation.</param>
    /// <returns>The interpolated value.</returns>
    public static float LerpSign(float from, float to, float duration)
    {
        // A zero duration returns the whole signed distance as a single step.
        if (duration == 0f)
        {
            return from - to;
        }

        // As in Lerp, the step is 0 while timeScale is 0.
        if (Time.timeScale == 0f)
        {
            return 0f;
        }

        // The sign is kept and follows from minus to: the step is positive when from is greater
        // than to.
        return (from - to) / duration * Time.deltaTime * (1 / Time.timeScale);
    }

    /// <summary>
    /// Calculates the linear interpolation between two values based on the specified duration.
    /// </summary>
    /// <param name="from">The starting value of the interpolation.</param>
    /// <param name="to">The ending value of the interpolation.</param>
    /// <param name="duration">The duration of the interpolation.</param>
    /// <returns>The interpolated value.</returns>
    public static float LerpWithoutTimeScale(float from, float to, float duration)
    {
        if (duration == 0f)
        {
            return Mathf.Abs(from - to);
        }

        // Uses unscaledDeltaTime, so the step keeps advancing when timeScale is 0.
        return Mathf.Abs(from - to) / duration * Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Calculates the percentage of percent given the max value.
    /// </summary>
    /// <param name="percentValue">The percent value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <returns>The percentage of the percent.</returns>
    public static float PercentValue(float percentValue, float maximum)
    {
        // Example: 25 percent of 80 gives 25 * 80 / 100 = 20.
        return percentValue * maximum / 100;
    }

    /// <summary>
    /// Calculates the percentage of percent given the max value.
    /// </summary>
    /// <param name="percentValue">The percent value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <returns>The percent value.</returns>
    public static double PercentValue(double percentValue, double maximum)
    {
        return percentValue * maximum/100;
    }

    /// <summary>
    /// Calculates the percentage of a given value relative to a total value.
    /// </summary>
    /// <param name="value">The value for which the percentage needs to be calculated.</param>
    /// <param name="total">The total value used as the reference.</param>
    /// <returns>The percentage of the given value relative to the total value.</returns>
    public static float Percent(float value, float total)
    {
        // A zero total yields 0 rather than a division by zero.
        if (total == 0f)
        {
            return 0f;
        }

        return value * 100 / total;
    }

    /// <summary>
    /// Calculates the percentage of a given value relative to a total value.
    /// </summary>
    /// <param name="value">The value for which the percentage needs to be calculated.</param>
    /// <param name="total">The total value used as the reference.</param>
    /// <returns>The percentage of the given value relative to the total value.</returns>
    public static double Percent(double value, double total)
    {
        // Example: 30 of 120 gives 30 * 100 / 120 = 25.
        return value * 100 / total;
    }

    /// <summary>
    /// Calculates the percentage value of a given percentage value within a specified range.
    /// </summary>
    /// <param name="percentValue">The percentage value.</param>
    /// <param name="maxRange">The maximum range.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <returns>The calculated percentage value.</returns>
    public static float Percent(float percentValue, float maxRange, float maximum)
    {
        if (maxRange == 0f)
        {
            return 0f;
        }

        // Maps percentValue from the 0..maxRange scale onto 0..maximum; the two 100 factors
        // cancel. Example: 5 of range 10 with maximum 40 gives 20.
        return percentValue * 100 / maxRange * maximum / 100;
    }

    /// <summary>
    /// Calculates the percent value based on the given parameters.
    /// </summary>
    /// <param name="percentValue">The percent value.</param>
    /// <param name="maxRange">The maximum range.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <returns>The calculated percent value.</returns>
    public static double Percent(double percentValue, double maxRange, double maximum)
    {
        if (maxRange == 0d)
        {
            return 0d;
        }

        return percentValue * 100 / maxRange * maximum / 100;
    }

    /// <summary>
    /// Calculates the percentage of a given value within a specified range, considering a minimum value.
    /// </summary>
    /// <param name="percentValue">The percentage value.</param>
    /// <param name="maxRange">The maximum range value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <returns>The calculated percentage.</returns>
    public static float Percent(float percentValue, float maxRange, float maximum, float minimum)
    {
        // Same mapping as the three-argument Percent, then clamped from below at minimum. This
        // overload has no check for a zero maxRange.
        float Percent = percentValue * 100 / maxRange * maximum / 100;
        return Percent < minimum ? minimum : Percent;
    }

    /// <summary>
    /// Calculates the percentage value of a given range.
    /// </summary>
    /// <param name="value">The value to calculate the percentage for.</param>
    /// <param name="maxRange">The maximum range value.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <returns>The calculated percentage value.</returns>
    public static float PercentValueMinMax(float value, float maxRange, float minimum, float maximum)
    {
        // Equal bounds return minimum directly, whatever the value is.
        if (minimum == maximum)
        {
            return minimum;
        }

        float Min_Max = Mathf.Abs(maximum - minimum);
        // Example: value 5, maxRange 10, minimum 2, maximum 6 gives 5 * 4 / 10 = 2, so the result
        // is 4.
        float Current_PercentMinMax = value * Min_Max / maxRange;

        // Reversed bounds count down from minimum, so value 0 still maps to minimum and value
        // maxRange to maximum.
        if (minimum > maximum)
        {
            return minimum - Current_PercentMinMax;
        }

        return Current_PercentMinMax + minimum;
    }

    /// <summary>
    /// Calculates the percentage of a value within a certain range.
    /// </summary>
    /// <param name="percentValue">The value for which to calculate the percentage.</param>
    /// <param name="maxRange">The maximum range value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <returns>The calculated percentage.</returns>
    public static float SignPercent(float percentValue, float maxRange, float maximum, float minimum)
    {
        // Scales onto the span maximum minus minimum, then offsets by minimum; a negative scaled
        // part is clamped to minimum. Example: 5 of 10 with minimum 2 and maximum 6 gives 2 + 2 =
        // 4.
        float Percent = percentValue * 100 / maxRange * (maximum - minimum) / 100;
        return Percent + minimum < minimum ? minimum : Percent + minimum;
    }

    #endregion

    #region Play SFX

    /// <summary>
    /// Plays a sound clip at a specified position using an AudioMixerGroup.
    /// </summary>
    /// <param name="position">The position where the sound will be played.</param>
    /// <param name="amg">The AudioMixerGroup to be used for playback.</param>
    /// <param name="soundClip">The AudioClip to be played.</param>
    public static void PlaySoundAtPoint(Vector3 position, UnityEngine.Audio.AudioMixerGroup amg, AudioClip soundClip)
    {
        // A temporary object whose only job is to host the AudioSource at the given position.
        GameObject soundPlayObject = new GameObject
        {
            transform = { position = position }
        };
        soundPlayObject.AddComponent<AudioSource>().outputAudioMixerGroup = amg;
        soundPlayObject.GetComponent<AudioSource>().clip = soundClip;
        soundPlayObject.GetComponent<AudioSource>().Play();
        // LongTime is set to the clip length so the object lasts as long as playback.
        soundPlayObject.AddComponent<Destroy>().LongTime = soundClip.length;
    }
    
    /// <summary>
    /// Plays a sound clip at a specified position using an AudioMixerGroup.
    /// </summary>
    /// <param name="position">The position where the sound will be played.</param>
    /// <param name="amg">The AudioMixerGroup to be used for playback.</param>
    /// <param name="soundClip">The AudioClip to be played.</param>
    /// <param name="minDistance">The minimum distance at which the sound will be heard at full volume.</param>
    /// <param name="maxDistance">The maximum distance at which the sound will be audible.</param>
    /// <param name="_3D">The spatial blend value (0 for 2D, 1 for 3D).</param>
    public static void PlaySoundAtPoint(Vector3 position, UnityEngine.Audio.AudioMixerGroup amg, AudioClip soundClip, float minDistance, float maxDistance, float _3D = 1)
    {
        GameObject soundPlayObject = new GameObject();
        soundPlayObject.transform.position = position;

        AudioSource audioSource = soundPlayObject.AddComponent<AudioSource>();
        audioSource.outputAudioMixerGroup = amg;
        audioSource.clip = soundClip;
        audioSource.Play();
        // spatialBlend 1 is fully 3D and 0 is fully 2D; the min and max distances only take effect
        // when the blend is above 0.
        audioSource.spatialBlend = _3D;
        audioSource.minDistance = minDistance;
        audioSource.maxDistance = maxDistance;
        soundPlayObject.AddComponent<Destroy>().LongTime = soundClip.length;
    }

    #endregion

    #region Time
    /// <summary>
    /// Converts a given number of seconds into a formatted string representing minutes and seconds.
    /// </summary>
    /// <param name="second">The number of seconds to convert.</param>
    /// <returns>A string representing the converted time in the format "MM:SS".</returns>
    public static string SecondToHourFormat(float second)
    {
        // Only whole seconds count, since the cast truncates toward zero. The first field holds
        // minutes and does not wrap into hours. Example: 125.7 gives "02:05".
        int minutes = Mathf.FloorToInt((int)second / 60);
        int seconds = (int)second % 60;
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Converts a given number of seconds into a formatted string representing minutes and seconds.
    /// </summary>
    /// <param name="second">The number of seconds to convert.</param>
    /// <returns>A string representing the converted time in the format "MM:SS".</returns>
    public static string SecondToHourFormat(double second)
    {
        int minutes = Mathf.FloorToInt((int)second / 60);
        int seconds = (int)second % 60;
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
    #endregion

    #region Color
    /// <summary>
    /// Fades out the specified color by setting its alpha value to the given value.
    /// </summary>
    /// <param name="current">The color to fade out.</param>
    /// <param name="alpha">The alpha value to set.</param>
    /// <returns>The faded color.</returns>
    public static Color FadeOut(Color current, float alpha)
    {
        // Returns a new Color. Color is a struct, so the caller's value is left unchanged.
        return new Color(current.r, current.g, current.b, alpha);
    }
    #endregion

    #region Component

    /// <summary>
    /// Copies a component from one GameObject to another.
    /// </summary>
    /// <param name="original">The original component to be copied.</param>
    /// <param name="destination">The destination GameObject where the component will be added.</param>
    /// <returns>The copied component.</returns>
    public static Component CopyComponent(Component original, GameObject destination)
    {
        System.Type type = original.GetType();
        // AddComponent uses the runtime type, so a subclass passed in as a base type is copied as
        // the subclass.
        Component copy = destination.AddComponent(type);

        // GetFields with no flags returns only public fields. Private serialized fields and
        // properties are not copied, and reference-type fields end up shared rather than
        // duplicated.
        System.Reflection.FieldInfo[] fields = type.GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            System.Reflection.FieldInfo fieldInfo = fields[i];
            fieldInfo.SetValue(copy, fieldInfo.GetValue(original));
        }

        return copy;
    }

    /// <summary>
    /// Copies a component from one GameObject to another.
    /// </summary>
    /// <typeparam name="T">The type of the component to be copied.</typeparam>
    /// <param name="original">The original component to be copied.</param>
    /// <param name="destination">The destination GameObject where the component will be added.</param>
    /// <returns>The copied component.</returns>
    public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        // Uses the runtime type rather than T, the same as the non-generic overload.
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);

        System.Reflection.FieldInfo[] fields = type.GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            System.Reflection.FieldInfo fieldInfo = fields[i];
            fieldInfo.SetValue(copy, fieldInfo.GetValue(original));
        }

        return copy as T;
    }


    #endregion

    #region Position

    /// <summary>
    /// Retrieves the world position corresponding to the specified screen position.
    /// </summary>
    /// <param name="posScreen">The position on the screen.</param>
    /// <returns>The world position corresponding to the specified screen position.</returns>
    public Vector3 GetWorldPosition(Vector3 posScreen)
    {
        // Needs a camera tagged MainCamera. When the ray hits nothing, hit keeps its default and
        // the zero vector is returned.
        Ray ray = Camera.main.ScreenPointToRay(posScreen);
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        return hit.point;
    }
    #endregion
}
