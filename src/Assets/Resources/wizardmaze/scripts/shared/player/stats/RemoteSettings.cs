/*
 * Holds an Elo search range array and a cap, and saves the array as one semicolon-separated
 * string.
 */
using System;
using System.Collections;

public class RemoteSettings : AbstractSaveModel
{
    private const string _ELO_SEARCH_RANGES = "ESR";
    private const string _ELO_SEARCH_CAP    = "ESC";

    public int[] eloSearchRanges;
    public int eloSearchCap;

    public RemoteSettings() {
        eloSearchRanges = new int[] { 50, 100, 200, 500 };
        eloSearchCap    = 3;
    }

    public override Hashtable Serialize() {
        Hashtable data = new Hashtable();
        data.Add(_ELO_SEARCH_RANGES, _SerializeIntArray(eloSearchRanges));
        data.Add(_ELO_SEARCH_CAP, eloSearchCap);
        return data;
    }

    public override void Deserialize(Hashtable data) {
        if(data.ContainsKey(_ELO_SEARCH_RANGES)) {
            // The stored value must be a string, or the cast throws.
            eloSearchRanges = _DeserializeIntArray((string)data[_ELO_SEARCH_RANGES]);
        }
        if(data.ContainsKey(_ELO_SEARCH_CAP)) {
            eloSearchCap = Convert.ToInt32(data[_ELO_SEARCH_CAP]);
        }
    }

    public override AbstractSaveModel Clone() {
        return new RemoteSettings();
    }

    /// <summary>
    /// For example, {50, 100, 200, 500} becomes "50;100;200;500", with no separator after the last
    /// value.
    /// </summary>
    protected string _SerializeIntArray(int[] intArray) {
        string returnValue = string.Empty;
        for(int i = 0; i < intArray.Length; i++) {
            returnValue += intArray[i].ToString();
            if(i < intArray.Length - 1) {
                returnValue += ';';
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Inverse of _SerializeIntArray: "50;100" gives {50, 100}, and any entry that is not an
    /// integer makes Convert.ToInt32 throw FormatException.
    /// </summary>
    protected int[] _DeserializeIntArray(string value) {
        string[] stringArray = value.Split(new char[] {';'});
        int[] returnValue = new int[stringArray.Length];
        for(int i = 0; i < stringArray.Length; i++) {
            returnValue[i] = Convert.ToInt32(stringArray[i]);
        }
        return returnValue;
    }
}
