/*
 * Extends the basket state message with final match ranks. Ranks are set as MatchRankData entries
 * keyed by player id, but sent as two parallel packed arrays, net ids and then ranks, after the
 * base fields. The getter rebuilds the list by pairing the two arrays by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GameWonMessage : BaskStateDataMessage
{
    public List<MatchRankData> matchRanks
    {
        get
        {
            return _GetMatchRanks();
        }
        set
        {
            _SetMatchRanks(value);
        }
    }
    
    /// <summary>
    /// Parallel to _matchRanks: index i in each array describes the same player, so the two arrays
    /// must keep the same length.
    /// </summary>
    private uint[] _matchRanksNetPlayerIds;
    private uint[] _matchRanks;

    public GameWonMessage() {}
    public GameWonMessage(float[] towerValuesIn, string[] winningControllerIdsIn, List<MatchRankData> matchRanksIn, bool defaultWinIn) : base(towerValuesIn, winningControllerIdsIn, defaultWinIn)
    {
        matchRanks = matchRanksIn;
    }

    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);

        // Read after the base fields and in the order Serialize writes them: ids first, then
        // ranks.
        uint count = reader.ReadPackedUInt32();
        _matchRanksNetPlayerIds = new uint[count];
        for(int i = 0; i < count; i++)
        {
            _matchRanksNetPlayerIds[i] = reader.ReadPackedUInt32();
        }

        count = reader.ReadPackedUInt32();
        _matchRanks = new uint[count];
        for(int i = 0; i < count; i++)
        {
            _matchRanks[i] = reader.ReadPackedUInt32();
        }
    }

    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);

        writer.WritePackedUInt32((uint)_matchRanksNetPlayerIds.Length);
        foreach (uint matchRanksNetPlayerId in _matchRanksNetPlayerIds)
        {
            writer.WritePackedUInt32(matchRanksNetPlayerId);
        }

        writer.WritePackedUInt32((uint)_matchRanks.Length);
        foreach (uint matchRank in _matchRanks)
        {
            writer.WritePackedUInt32(matchRank);
        }
    }

    private List<MatchRankData> _GetMatchRanks()
    {
        List<MatchRankData> matchRanks = new List<MatchRankData>();

        for (int i = 0; i < _matchRanksNetPlayerIds.Length; i++)
        {
            uint matchRanksNetPlayerId = _matchRanksNetPlayerIds[i];
            // Pairs net id i with rank i and turns the net id back into a player id through
            // NetPlayer.
            matchRanks.Add(new MatchRankData(NetPlayer.GetPlayerIdByNetId(matchRanksNetPlayerId), (int)_matchRanks[i]));
        }

        return matchRanks;
    }

    /// <summary>
    /// Entries whose player id has no NetPlayer are dropped, so the sent list can be shorter than
    /// the input; with three entries and one unknown id, two pairs go out.
    /// </summary>
    private void _SetMatchRanks(List<MatchRankData> value)
    {
        List<uint> matchRanksIds = new List<uint>();
        List<uint> matchRanks = new List<uint>();

        foreach (MatchRankData matchRank in value)
        {
            NetPlayer player = NetPlayer.GetPlayerById(matchRank.id);

            if (player != null)
            {
                matchRanksIds.Add(player.netId.Value);
                matchRanks.Add((uint)matchRank.rank);
            }
        }

        _matchRanksNetPlayerIds = matchRanksIds.ToArray();
        _matchRanks = matchRanks.ToArray();
    }
}
