/*
 * Value type holding one channel's high-pass and low-pass filter settings, sensitivity, sample
 * rate and bipolar flag. It is marked Serializable and is copied whole on every assignment.
 */
using System;

namespace GMobiLabPlus
{
    [Serializable]
    public struct DeviceChannelProperties
    {
        private float highPass;
        private float lowPass;
        private float sensitivity;
        private float samplerate;
        private bool isBipolar;

        public float HighPass { get { return highPass; } set { highPass = value; } }
        public float LowPass { get { return lowPass; } set { lowPass = value; } }
        public float Sensitivity { get { return sensitivity; } set { sensitivity = value; } }
        public float Samplerate { get { return samplerate; } set { samplerate = value; } }
        public bool IsBipolar { get { return isBipolar; } set { isBipolar = value; } }
    }
}
