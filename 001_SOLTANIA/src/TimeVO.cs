/*
 * URL payload extended with a 64-bit time value and a seed.
 */
using System;

public class TimeVO : URLVO
{
    public Int64 time;
    public int seed;
}
