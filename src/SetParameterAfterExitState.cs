/*
 * Animator state behaviour that writes one parameter, NameParameter, when its state exits. Without
 * a condition it always writes. With HasCondition set, it first compares the parameter
 * NameParameterCondition against ValueCondition using CheckCondition, and writes only when the
 * test passes. The written value is either the fixed Value converted to the parameter's type, or a
 * random value drawn from MinValue and MaxValue.
 */
using System;
using UnityEngine;

public class SetParameterAfterExitState : StateMachineBehaviour
{

    public TypeParameters TypeParameter;
    public string NameParameter;
    /// <summary>
    /// Stored as a float for every type. For Bool, any nonzero value means true. For Int, it rounds
    /// to the nearest integer with halves going to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public float Value;
    public bool RandomValue;
    public int MinValue;
    public int MaxValue;
    [Header("Condition")]
    public bool HasCondition;
    public CheckState CheckCondition;
    public TypeParameters TypeParameterCondition;
    public string NameParameterCondition;
    /// <summary>
    /// Converted the same way as Value when the condition parameter is Bool or Int.
    /// </summary>
    public float ValueCondition;    
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (HasCondition)
        {
            switch (CheckCondition)
            {
                case CheckState.Equal:
                    switch (TypeParameterCondition)
                    {
                        case TypeParameters.Float:
                            // Uses exact float equality, so a parameter at 0.9999 does not match a
                            // ValueCondition of 1.
                            if (animator.GetFloat(NameParameterCondition) == ValueCondition)
                                this.SetValue(animator);
                            break;
                        case TypeParameters.Bool:
                            // Any nonzero ValueCondition matches a parameter that is true.
                            if (animator.GetBool(NameParameterCondition) == Convert.ToBoolean(ValueCondition))
                                this.SetValue(animator);
                            break;
                        case TypeParameters.Int:
                            if (animator.GetInteger(NameParameterCondition) == Convert.ToInt32(ValueCondition))
                               this.SetValue(animator);
                            break;
                        default:
                            break;
                    }
                    break;
                case CheckState.Less:
                    switch (TypeParameterCondition)
                    {
                        case TypeParameters.Float:
                            if (animator.GetFloat(NameParameterCondition) < ValueCondition)
                                this.SetValue(animator);
                            break;
                        case TypeParameters.Bool:
                            // Less with a Bool condition does not compare anything; it always
                            // writes.
                            this.SetValue(animator);
                            break;
                        case TypeParameters.Int:
                            if (animator.GetInteger(NameParameterCondition) < Convert.ToInt32(ValueCondition))
                                this.SetValue(animator);
                            break;
                        default:
                            break;
                    }
                    break;
                case CheckState.Greater:
                    switch (TypeParameterCondition)
                    {
                        case TypeParameters.Float:
                            if (animator.GetFloat(NameParameterCondition) > ValueCondition)
                                this.SetValue(animator);
                            break;
                        case TypeParameters.Bool:
                            // As with Less, a Bool condition under Greater always writes.
                            this.SetValue(animator);
                            break;
                        case TypeParameters.Int:
                            if (animator.GetInteger(NameParameterCondition) > Convert.ToInt32(ValueCondition))
                                this.SetValue(animator);
                            break;
                        default:
                            break;
                    }
                    break;

                // Any unhandled CheckCondition writes nothing.
                default:
                    break;
            }
           
        }
        else
        {
            this.SetValue(animator);
        }
    }
    public void SetValue(Animator animator)
    {
        if(RandomValue)
        {
            switch (TypeParameter)
            {
                case TypeParameters.Float:
                    // The int overload of Random.Range excludes MaxValue, so Float gets a whole
                    // number: MinValue 0 and MaxValue 3 yield 0, 1 or 2.
                    animator.SetFloat(NameParameter, UnityEngine.Random.Range(this.MinValue, this.MaxValue));
                    break;
                case TypeParameters.Bool:
                    // Range(0, 2) yields 0 or 1, mapped to false or true.
                    animator.SetBool(NameParameter, Convert.ToBoolean(UnityEngine.Random.Range(0, 2)));
                    break;
                case TypeParameters.Int:
                    // Same exclusive upper bound here: MaxValue itself is never chosen.
                    animator.SetInteger(NameParameter, UnityEngine.Random.Range(this.MinValue, this.MaxValue));
                    break;
                default:
                    break;
            }

        }
        else
        {
            switch (TypeParameter)
            {
                case TypeParameters.Float:
                    animator.SetFloat(NameParameter, this.Value);
                    break;
                case TypeParameters.Bool:
                    animator.SetBool(NameParameter, Convert.ToBoolean(this.Value));
                    break;
                case TypeParameters.Int:
                    animator.SetInteger(NameParameter, Convert.ToInt32(this.Value));
                    break;
                default:
                    break;
            }
        }
    }
}
