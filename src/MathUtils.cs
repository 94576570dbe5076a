/*
 * Evaluates a*(x+z)^pow + b*x + c, and the int overload truncates the result. For example, a=1,
 * b=3, c=1, x=2, z=0, pow=2 gives 11.
 */
using UnityEngine;

public class MathUtils { 

    public static int QuadFunc(int a, int b, int c, int x, int z, int pow)
    { 
        return (int)(a * Mathf.Pow((x + z), pow) + b*x + c);
    } 

    public static float QuadFunc(float a, float b, float c, float x, float z, int pow)
    { 
        return a * Mathf.Pow((x + z), pow) + b*x + c;
    } 

}
