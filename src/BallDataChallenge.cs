/// <summary>
/// Delivery kinds as challenges name them, in terms of the ball data's BallType.
/// </summary>
public static class BallDataChallenge
{
    public static class BallType
    {
        /// <summary>A legal delivery.</summary>
        public const Privador.GameConsts.Enums.BallType Normal = Privador.GameConsts.Enums.BallType.Valid;
    }
}
