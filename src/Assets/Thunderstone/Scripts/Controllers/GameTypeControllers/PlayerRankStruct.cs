/// <summary>
/// The result of one player of an online match: the rank the player ended at (-1 when the match was not finished)
/// and the experience earned with it (-1 when no experience counts, e.g. in a match with friends).
/// </summary>
public class PlayerRankStruct
{
    public NetPlayer player;
    public uint playerNetId;
    public int rank;
    public int experience;

    public PlayerRankStruct(NetPlayer playerIn, int rankIn, int experienceIn)
    {
        player = playerIn;
        playerNetId = playerIn != null ? NetPlayer.GetNetIdByPlayerId(playerIn.id) : 0u;
        rank = rankIn;
        experience = experienceIn;
    }
}
