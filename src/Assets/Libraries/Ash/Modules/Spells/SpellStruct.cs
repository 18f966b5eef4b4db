/*
 * A spell name with its integer weight, the number of times it appears in an expanded pool.
 */
using UnityEngine;

public class SpellStruct {
    public string name;
    public int weight;

    public SpellStruct(string nameIn, int weightIn) {
        name = nameIn;
        weight = weightIn;
    }
}
