/*
 * Holds five match counters for one game mode and difficulty and converts them to and from a
 * Hashtable keyed by short codes.
 */
using System;
using System.Collections;

public class GamePlayStats : AbstractSaveModel
{
    private const string _ONLINE_STARTED   = "OS";
    private const string _LOCAL_STARTED    = "LS";
    private const string _WON              = "W";
    private const string _LOST             = "L";
    private const string _DRAW             = "D";


    public DataModelInt localStarted;
    public DataModelInt onlineStarted;
    public DataModelInt won;
    public DataModelInt lost;
    public DataModelInt draw;

    public GamePlayStats() {
        localStarted = new DataModelInt(false);
        onlineStarted = new DataModelInt(false);
        won = new DataModelInt(true);
        lost = new DataModelInt(false);
        draw = new DataModelInt(false);
    }

    /// <summary>
    /// Each counter is stored as its raw value under its code, for example {OS: 3, LS: 1, W: 2, L:
    /// 1, D: 0}.
    /// </summary>
    public override Hashtable Serialize() {
        Hashtable data = new Hashtable();
        data.Add(_ONLINE_STARTED, onlineStarted.value);
        data.Add(_LOCAL_STARTED, localStarted.value);
        data.Add(_WON, won.value);
        data.Add(_LOST, lost.value);
        data.Add(_DRAW, draw.value);
        return data;
    }

    public override void Deserialize(Hashtable data) {
        // Every counter has suppressEvents raised before any write and lowered after all of them,
        // even when data is null, so the loaded values land as one batch.
        onlineStarted.suppressEvents = true;
        localStarted.suppressEvents = true;
        won.suppressEvents = true;
        lost.suppressEvents = true;
        draw.suppressEvents = true;
        if(data != null) {
            // A key absent from data leaves that counter at its current value. Present values go
            // through Convert.ToInt32, so boxed longs or numeric strings also load.
            if(data.ContainsKey(_ONLINE_STARTED)) {
                onlineStarted.value = Convert.ToInt32(data[_ONLINE_STARTED]);
            }
            if(data.ContainsKey(_LOCAL_STARTED)) {
                localStarted.value = Convert.ToInt32(data[_LOCAL_STARTED]);
            }
            if(data.ContainsKey(_WON)) {
                won.value = Convert.ToInt32(data[_WON]);
            }
            if(data.ContainsKey(_LOST)) {
                lost.value = Convert.ToInt32(data[_LOST]);
            }
            if(data.ContainsKey(_DRAW)) {
                draw.value = Convert.ToInt32(data[_DRAW]);
            }
        }
        onlineStarted.suppressEvents = false;
        localStarted.suppressEvents = false;
        won.suppressEvents = false;
        lost.suppressEvents = false;
        draw.suppressEvents = false;
    }
}
