/// <summary>
/// The sounds that SoundManager plays; each value indexes the SoundManager object's AudioSources
/// in their order.
/// </summary>
public enum Clip
{
    shot,
    nobullets,
    reload1,
    jump,
    coin_collect,
    boxbreak,
    enemyDead3,
    btnnorm,
    btnsettings
}
