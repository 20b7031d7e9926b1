/// <summary>
/// Finds which block a number falls in: one less than the index of the first array element greater
/// than it.
/// </summary>
public class NumberAxis
{
    public float[] NumberArray { get; set; }

    public NumberAxis() { }

    public NumberAxis(float[] NumberArray)
    {
        this.NumberArray = NumberArray;
    }

    /// <summary>
    /// For [0,10,20]: 5 gives 0, 15 gives 1, -1 gives -1, and 25 also gives -1 because no element
    /// exceeds it. A null array throws.
    /// </summary>
    public int GetBlockIndex(float Number)
    {
        for (int i = 0; i < NumberArray.Length; ++i)
        {
            if (NumberArray[i] > Number)
            {
                return i - 1;
            }
        }
        return -1;
    }

}
