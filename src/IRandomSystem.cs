/// <summary>
/// Random integers in three named variants, each available with no arguments and with a range or
/// maximum.
/// </summary>
public interface IRandomSystem {
    int RandomSeedNormally ();
    int RandomSeedEnhanced ();
    int RNGRandom ();
    int RandomSeedNormally (int min, int max);
    int RandomSeedEnhanced (int min, int max);
    int RNGRandom (int max);
    
}
