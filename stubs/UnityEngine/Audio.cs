// Stand-in for Unity's audio: AudioClip, AudioSource (the frame loop advances what plays) and
// AudioListener.GetSpectrumData (an FFT of what the sources play now).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only BlackmanHarris is declared here, unlike Unity's FFTWindow, which also has Rectangular,
    /// Triangle, Hamming, Hanning and Blackman; WindowValue applies no window (a factor of 1) for
    /// any other value cast to this enum.
    /// </summary>
    public enum FFTWindow
    {
        BlackmanHarris = 5
    }

    public sealed class AudioClip : Object
    {
        private float[] data;
        private int channels;

        private AudioClip()
        {
        }

        /// <summary>
        /// The stream argument is ignored in this stub, unlike Unity, which streams a clip created
        /// with stream set to true; here every clip keeps all lengthSamples * channels samples in
        /// one array.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        public int samples { get; private set; }

        public int frequency { get; private set; }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start >= this.data.Length) return false;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        internal float Sample(long frame, int channel)
        {
            return data[frame * channels + channel % channels];
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private sealed class Voice
        {
            internal AudioClip clip;
            internal double position;
        }

        private static readonly List<AudioSource> all = new List<AudioSource>();

        private float volumeValue = 1f;
        [NonSerialized] private bool playing;
        [NonSerialized] private double position;
        [NonSerialized] private List<Voice> oneShots = new List<Voice>();

        public AudioSource()
        {
            all.Add(this);
        }

        public AudioClip clip { get; set; }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public float pitch { get; set; } = 1f;

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return enableDelivered && ((playing && clip != null) || oneShots.Count > 0); }
        }

        public void Play()
        {
            if (clip == null) return;
            if (playing) position = 0;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            position = 0;
            oneShots.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            oneShots.Add(new Voice { clip = clip });
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void OnEngineDisable()
        {
            Stop();
        }

        internal static void AdvanceAll(float deltaTime)
        {
            all.RemoveAll(s => s.destroyed);
            foreach (AudioSource source in all.ToArray())
            {
                if (source.enableDelivered) source.Advance(deltaTime);
            }
        }

        private void Advance(float deltaTime)
        {
            if (playing && clip != null)
            {
                position += deltaTime * clip.frequency * pitch;
                if (position >= clip.samples)
                {
                    playing = false;
                    position = 0;
                }
            }

            foreach (Voice voice in oneShots)
            {
                voice.position += deltaTime * voice.clip.frequency * pitch;
            }

            oneShots.RemoveAll(v => v.position >= v.clip.samples);
        }

        // Adds the last buffer.Length samples of what each source plays, up to where it is now.
        internal static void MixAll(double[] buffer, int channel)
        {
            foreach (AudioSource source in all)
            {
                if (source.destroyed || !source.enableDelivered) continue;
                if (source.playing && source.clip != null)
                {
                    source.AddVoice(buffer, channel, source.clip, source.position);
                }

                foreach (Voice voice in source.oneShots)
                {
                    source.AddVoice(buffer, channel, voice.clip, voice.position);
                }
            }
        }

        private void AddVoice(double[] buffer, int channel, AudioClip clip, double at)
        {
            for (int k = 0; k < buffer.Length; k++)
            {
                long frame = (long)Math.Floor(at - (buffer.Length - k) * (double)pitch);
                if (frame >= 0 && frame < clip.samples) buffer[k] += clip.Sample(frame, channel) * volumeValue;
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>
        /// Unity requires samples.Length to be a power of two from 64 to 8192, while this stub
        /// checks nothing; Fft only gives a correct result when size, twice samples.Length, is a
        /// power of two.
        /// </summary>
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            int n = samples.Length;
            int size = n * 2;
            var re = new double[size];
            var im = new double[size];
            AudioSource.MixAll(re, channel);
            for (int k = 0; k < size; k++)
            {
                re[k] *= WindowValue(window, k, size);
            }

            Fft(re, im);
            for (int k = 0; k < n; k++)
            {
                samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / size);
            }
        }

        private static double WindowValue(FFTWindow window, int k, int size)
        {
            if (window != FFTWindow.BlackmanHarris) return 1.0;
            double x = 2.0 * Math.PI * k / (size - 1);
            return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
        }

        // Iterative radix-2 Cooley-Tukey FFT in place; the length is a power of two.
        private static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                {
                    j ^= bit;
                }

                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }

            for (int length = 2; length <= n; length <<= 1)
            {
                double angle = -2.0 * Math.PI / length;
                double wr = Math.Cos(angle), wi = Math.Sin(angle);
                int half = length / 2;
                for (int start = 0; start < n; start += length)
                {
                    double cr = 1.0, ci = 0.0;
                    for (int k = 0; k < half; k++)
                    {
                        int a = start + k, b = a + half;
                        double tr = re[b] * cr - im[b] * ci;
                        double ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr;
                        im[b] = im[a] - ti;
                        re[a] += tr;
                        im[a] += ti;
                        double next = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = next;
                    }
                }
            }
        }
    }
}
