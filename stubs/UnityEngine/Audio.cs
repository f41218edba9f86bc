// Stand-in for Unity's audio: AudioClip (Create, SetData/GetData over a sample buffer), AudioSource (Play,
// Stop, Pause, PlayOneShot, volume, pitch, loop, mute, time; playOnAwake when enabled; the frame loop advances
// playing sources by the unscaled frame time times pitch, and a non-looping source stops at the clip's end),
// AudioListener.GetSpectrumData (an FFT of what the sources play now: mixed, volume applied, the last
// 2 * samples.Length samples up to each source's position, with the window applied) and FFTWindow.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FFTWindow
    {
        Rectangular = 0,
        Triangle = 1,
        Hamming = 2,
        Hanning = 3,
        Blackman = 4,
        BlackmanHarris = 5
    }

    public sealed class AudioClip : Object
    {
        private float[] data = new float[0];
        private int samplesValue;
        private int channelsValue = 1;
        private int frequencyValue = 44100;

        private AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                throw new ArgumentException("Length of created clip, channels and frequency must be larger than 0.");
            }

            return new AudioClip
            {
                name = name,
                samplesValue = lengthSamples,
                channelsValue = channels,
                frequencyValue = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        public int samples
        {
            get { return samplesValue; }
        }

        public int channels
        {
            get { return channelsValue; }
        }

        public int frequency
        {
            get { return frequencyValue; }
        }

        public float length
        {
            get { return (float)samplesValue / frequencyValue; }
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channelsValue;
            if (start < 0 || start >= this.data.Length) return false;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channelsValue;
            if (start < 0 || start >= this.data.Length) return false;
            Array.Copy(this.data, start, data, 0, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        internal float Sample(long frame, int channel)
        {
            return data[frame * channelsValue + channel % channelsValue];
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private sealed class Voice
        {
            internal AudioClip clip;
            internal double position;
            internal float volumeScale;
        }

        private static readonly List<AudioSource> all = new List<AudioSource>();

        private AudioClip clipValue;
        private float volumeValue = 1f;
        private float pitchValue = 1f;
        private bool loopValue;
        private bool muteValue;
        private bool playOnAwakeValue = true;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private double position;
        [NonSerialized] private List<Voice> oneShots = new List<Voice>();

        public AudioSource()
        {
            all.Add(this);
        }

        public AudioClip clip
        {
            get { return clipValue; }
            set { clipValue = value; }
        }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return pitchValue; }
            set { pitchValue = value; }
        }

        public bool loop
        {
            get { return loopValue; }
            set { loopValue = value; }
        }

        public bool mute
        {
            get { return muteValue; }
            set { muteValue = value; }
        }

        public bool playOnAwake
        {
            get { return playOnAwakeValue; }
            set { playOnAwakeValue = value; }
        }

        public bool isPlaying
        {
            get { return enableDelivered && !paused && ((playing && clipValue != null) || oneShots.Count > 0); }
        }

        public float time
        {
            get { return clipValue == null ? 0f : (float)(position / clipValue.frequency); }
            set
            {
                if (clipValue != null) position = Math.Max(0.0, Math.Min(value * (double)clipValue.frequency, clipValue.samples));
            }
        }

        public void Play()
        {
            if (clipValue == null) return;
            if (!enableDelivered)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            if (playing && !paused) position = 0;
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0;
            oneShots.Clear();
        }

        public void Pause()
        {
            paused = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            if (!enableDelivered)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            oneShots.Add(new Voice { clip = clip, volumeScale = volumeScale });
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwakeValue && clipValue != null) Play();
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
                if (source.enableDelivered && !source.paused) source.Advance(deltaTime);
            }
        }

        private void Advance(float deltaTime)
        {
            if (playing && clipValue != null)
            {
                position += deltaTime * clipValue.frequency * pitchValue;
                if (position >= clipValue.samples)
                {
                    if (loopValue)
                    {
                        position %= clipValue.samples;
                    }
                    else
                    {
                        playing = false;
                        position = 0;
                    }
                }
            }

            foreach (Voice voice in oneShots)
            {
                voice.position += deltaTime * voice.clip.frequency * pitchValue;
            }

            oneShots.RemoveAll(v => v.position >= v.clip.samples);
        }

        internal static void MixAll(double[] buffer, int channel)
        {
            foreach (AudioSource source in all)
            {
                if (source.destroyed || !source.enableDelivered || source.paused || source.muteValue) continue;
                if (source.playing && source.clipValue != null)
                {
                    source.AddVoice(buffer, channel, source.clipValue, source.position, source.loopValue, source.volumeValue);
                }

                foreach (Voice voice in source.oneShots)
                {
                    source.AddVoice(buffer, channel, voice.clip, voice.position, false, source.volumeValue * voice.volumeScale);
                }
            }
        }

        private void AddVoice(double[] buffer, int channel, AudioClip clip, double at, bool looping, float gain)
        {
            long count = clip.samples;
            for (int k = 0; k < buffer.Length; k++)
            {
                long frame = (long)Math.Floor(at - (buffer.Length - k) * (double)pitchValue);
                if (frame < 0 || frame >= count)
                {
                    if (!looping) continue;
                    frame = ((frame % count) + count) % count;
                }

                buffer[k] += clip.Sample(frame, channel) * gain;
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            int n = samples.Length;
            if (n < 64 || n > 8192 || (n & (n - 1)) != 0)
            {
                Debug.LogError("Length of samples buffer must be a power of two between 64 and 8192.");
                return;
            }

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
            double x = 2.0 * Math.PI * k / (size - 1);
            switch (window)
            {
                case FFTWindow.Triangle:
                    return 1.0 - Math.Abs((k - (size - 1) / 2.0) / (size / 2.0));
                case FFTWindow.Hamming:
                    return 0.54 - 0.46 * Math.Cos(x);
                case FFTWindow.Hanning:
                    return 0.5 - 0.5 * Math.Cos(x);
                case FFTWindow.Blackman:
                    return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                case FFTWindow.BlackmanHarris:
                    return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                default:
                    return 1.0;
            }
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
