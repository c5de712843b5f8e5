using System.Security.Cryptography;
using UnityEngine;
using System;

public class RandomSystem : IRandomSystem
{
    /// <summary>
    /// 常规的随机数生成
    /// * 其底层是按照C++里面的 srand/rand 设计来实现的
    /// * 其返回 Int32 范围内的非负随机数,范围为[0, Int32.MaxValue)
    /// * 不推荐使用，因为这个随机性不是特别好。
    /// </summary>
    public int RandomSeedNormally()
    {
        return new System.Random().Next();
    }

    /// <summary>
    /// 以 Environment.TickCount 为种子的随机数生成
    /// * 返回 Int32 范围内的随机数
    /// </summary>
    public int RandomSeedEnhanced()
    {
        //使用 Environment.TickCount 睡眠后就失去了作用，在同一时间内调多次是一样的
        //此种方式对随机结果多次追求绝对意义的公平其实并不尽然
        return new System.Random(Environment.TickCount).Next();
    }

    /// <summary>
    /// RNG : randomNumberGenerator 的简写
    /// 最难预测的一种随机数生成算法
    /// * 完全随机. System.Random产生的随机数具有一定的可预测性，这种随机数是不安全的，
    /// 不能用于安全性非常高的地方。 RNGCryptoService Provider 产生的随机数是不可预测的，可以完全随机。
    /// * 相对来讲，开销较大，使用频率不能特别频繁,
    /// * 返回 Int32 范围内的随机数，可能为负数
    /// </summary>
    public int RNGRandom()
    {
        RandomNumberGenerator rm = new RNGCryptoServiceProvider();
        Byte[] buffer = new byte[4];
        rm.GetBytes(buffer);
        return System.BitConverter.ToInt32(buffer, 0);
    }



    /// <summary>
    /// 常规的随机数生成
    /// * 其底层是按照C++里面的 srand/rand 设计来实现的
    /// * 其返回 [min, max] 范围内的随机数
    /// * 不推荐使用，因为这个随机性不是特别好。
    /// </summary>
    public int RandomSeedNormally(int min, int max)
    {
        // Next excludes its upper bound, so max + 1 makes max reachable; max must be below
        // Int32.MaxValue or the addition wraps.
        return new System.Random().Next(min, max + 1);
    }

    /// <summary>
    /// 以 Environment.TickCount 为种子的随机数生成.
    /// * 其返回 [min, max] 范围内的随机数
    /// </summary>
    public int RandomSeedEnhanced(int min, int max)
    {
        // A new Random seeded by TickCount is created on each call, so calls within the same tick
        // return equal results; (5, 10) yields 5 to 10.
        return new System.Random(Environment.TickCount).Next(min, max + 1);
    }

    /// <summary>
    /// 最难预测的一种随机数生成算法
    /// * 完全随机. System.Random产生的随机数具有一定的可预测性，这种随机数是不安全的，
    /// 不能用于安全性非常高的地方。 RNGCryptoService Provider 产生的随机数是不可预测的，可以完全随机。
    /// * 相对来讲，开销较大，使用频率不能特别频繁,
    /// </summary>
    public int RNGRandom(int max)
    {
        decimal r = new decimal(Int64.MaxValue);
        Byte[] buffer = new byte[8];
        RandomNumberGenerator rm = new
          RNGCryptoServiceProvider();
        rm.GetBytes(buffer);
        // Scales the absolute value over Int64.MaxValue into [0, max + 1) and truncates; a ratio
        // of 0.5 with max 9 gives 5.
        return (int)((decimal)Math.Abs(BitConverter.ToInt64(buffer, 0)) / r * (max + 1));
    }
}

public class RandomSystemUtil
{
    private static RandomSystem randomSystem = new RandomSystem();

    public static int RandomSeedNormally()
    {
        return randomSystem.RandomSeedNormally();
    }
    public static int RandomSeedEnhanced()
    {
        return randomSystem.RandomSeedEnhanced();
    }
    public static int RNGRandom()
    {
        return randomSystem.RNGRandom();
    }
    public static int RandomSeedNormally(int min, int max)
    {
        return randomSystem.RandomSeedNormally(min, max);
    }
    public static int RandomSeedEnhanced(int min, int max)
    {
        return randomSystem.RandomSeedEnhanced(min, max);
    }
    public static int RNGRandom(int max)
    {
        return randomSystem.RNGRandom(max);
    }
    private static int ran;
    /// <summary>
    /// 随机获取八位字符串
    /// </summary>
    /// <returns></returns>
    public static string CreateRKey()
    {
        byte[] bkey = new byte[8];

        System.Random r;

        //使用时间作为Seed种子

        System.DateTime time = DateTime.Now;

        // Ticks are 100 ns, so the seed cycles through 1,000,000 values every 0.1 s, and calls
        // within one tick produce the same key.
        r = new System.Random((int)(time.Ticks % 1000000));



        for (int i = 0; i < 8; i++)
        {

            //产生一个48~121之间的 随机数

            do
            {

                // Next(48, 122) gives 48 to 121; rejecting 58-64 and 91-96 leaves digits, A to Z
                // and a to y.
                ran = r.Next(48, 122);

            }
            while ((ran >= 58 && ran <= 64) || (ran >= 91 && ran <= 96));//去除数字和字母之间的ASCII符号

            bkey[i] = Convert.ToByte(ran);

        }



        //将ASCII码   转为字符串

        return System.Text.Encoding.ASCII.GetString(bkey);

    }

}
