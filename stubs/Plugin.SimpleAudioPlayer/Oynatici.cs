// Plugin.SimpleAudioPlayer yerine geçen düz stand-in: Load akışı okur, Play cihaza bir satır bırakır; ses çözülmez.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new Oynatici();
    }

    class Oynatici : ISimpleAudioPlayer
    {
        // Cihaz çalınanları buradan duyar.
        internal static event Action<long> calindi;
        long uzunluk = -1;

        public bool Load(Stream audioStream)
        {
            if (audioStream == null) return false;
            uzunluk = audioStream.Length;
            return true;
        }

        /// <summary>
        /// Plays nothing here, unlike the real plugin.
        /// </summary>
        public void Play()
        {
            if (uzunluk >= 0) calindi?.Invoke(uzunluk);
        }
    }
}
