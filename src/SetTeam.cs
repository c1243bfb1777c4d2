public interface SetTeam
{
    /// <summary>
    /// Takes a team number; the player's control is given team 1.
    /// </summary>
    void SetTeam(int teamnum);
}
