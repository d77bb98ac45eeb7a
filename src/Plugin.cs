/*
 * Builds a music speaker at plugin start: a cube with an AudioSource and a JBLSpeaker is created,
 * and every .wav file found under the plugin folder is decoded into an AudioClip and appended to
 * the speaker's track list. At runtime JBLSpeaker advances through that list on each key press
 * while the main camera is in range. It also pulses its scale with the low-frequency spectrum of
 * what is playing, and keeps a timed on-screen message that OnGUI draws until the timer runs out.
 */
using BepInEx;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace JBLMod
{
    [BepInPlugin("com.teldaza.jblmod", "JBL Speaker Mod", "1.2.0")]
    public class Plugin : BaseUnityPlugin
    {
        private void Awake()
        {
            Logger.LogInfo("¡El Mod JBL Multi-Canción de Teldaza está listo!");

            // Creamos el altavoz: un cubo (aún sin modelo) que sobrevive a las escenas
            GameObject speaker = GameObject.CreatePrimitive(PrimitiveType.Cube);
            speaker.name = "JBL Speaker";
            DontDestroyOnLoad(speaker);
            // The AudioSource is added before JBLSpeaker so that Start can find it with
            // GetComponent when speakerAudio is left unassigned.
            speaker.AddComponent<AudioSource>();
            JBLSpeaker jbl = speaker.AddComponent<JBLSpeaker>();

            // Cada .wav de la carpeta de plugins es una canción, en orden de nombre
            string[] files = Directory.GetFiles(Paths.PluginPath, "*.wav", SearchOption.AllDirectories);
            Array.Sort(files);
            foreach (string file in files)
            {
                // WAV de 16 bits con la cabecera simple de 44 bytes
                byte[] bytes = File.ReadAllBytes(file);
                // Byte 22 of the header holds the channel count and byte 24 the sample rate, read
                // as little-endian integers.
                int channels = BitConverter.ToInt16(bytes, 22);
                float[] samples = new float[(bytes.Length - 44) / 2];
                for (int i = 0; i < samples.Length; i++)
                {
                    // Dividing by 32768 maps the 16-bit range -32768..32767 onto -1..just under 1,
                    // the range AudioClip expects.
                    samples[i] = BitConverter.ToInt16(bytes, 44 + i * 2) / 32768f;
                }

                // The length is given in frames, so the interleaved samples are divided by the
                // channel count: a 176444-byte stereo file gives 88200 samples and 44100 frames,
                // one second at 44100 Hz.
                AudioClip clip = AudioClip.Create(Path.GetFileNameWithoutExtension(file), samples.Length / channels, channels, BitConverter.ToInt32(bytes, 24), false);
                clip.SetData(samples, 0);
                jbl.musicTracks.Add(clip);
            }
        }
    }

    public class JBLSpeaker : MonoBehaviour
    {
        [Header("Configuración Básica")]
        public AudioSource speakerAudio;
        public float interactionDistance = 2.0f;
        public KeyCode interactKey = KeyCode.G;
        
        [Header("Lista de Canciones")]
        // ¡Aquí está la magia! Creamos una lista vacía donde guardaremos las piezas
        public List<AudioClip> musicTracks = new List<AudioClip>();

        [Header("Vibración")]
        public float pulseIntensity = 3.0f;
        public float smoothSpeed = 13f; 

        private int currentTrackIndex = -1; // -1 significa que está apagado
        private string screenMessage = "";
        private float messageTimer = 0f;
        private float[] audioSpectrum = new float[64];
        private Vector3 originalScale;

        void Start()
        {
            originalScale = transform.localScale;
            if (speakerAudio == null)
            {
                speakerAudio = GetComponent<AudioSource>();
                if (speakerAudio == null) speakerAudio = GetComponentInChildren<AudioSource>();
            }
        }

        void Update()
        {
            // OnGUI shows the message only while this timer is positive, so counting it down by
            // frame time hides the message after the chosen number of seconds.
            if (messageTimer > 0) messageTimer -= Time.deltaTime;

            if (Input.GetKeyDown(interactKey))
            {
                if (IsPlayerClose())
                {
                    CycleMusic(); // Ahora cambia entre la lista
                }
            }

            // Vibración solo si hay música sonando
            if (currentTrackIndex != -1 && speakerAudio != null && speakerAudio.isPlaying)
            {
                // Unity requires this buffer length to be a power of two from 64 to 8192; 64 bins
                // is the smallest allowed.
                speakerAudio.GetSpectrumData(audioSpectrum, 0, FFTWindow.Rectangular);
                // The first three bins are the lowest frequencies, so the pulse follows the bass.
                // With volume 0.1 and intensity 3, each axis grows by 0.3.
                float volume = (audioSpectrum[0] + audioSpectrum[1] + audioSpectrum[2]) / 3.0f;
                Vector3 targetScale = originalScale + Vector3.one * volume * pulseIntensity;
                // At 60 frames per second, 13/60 closes about 22% of the remaining gap each frame.
                transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * smoothSpeed);
            }
            else
            {
                transform.localScale = Vector3.Lerp(transform.localScale, originalScale, Time.deltaTime * 5f);
            }
        }

        void CycleMusic()
        {
            // With no source or no tracks the index stays unchanged and nothing is shown.
            if (speakerAudio == null || musicTracks.Count == 0) return;

            // Movemos al siguiente índice
            currentTrackIndex++;

            // Si ya pasamos la última canción, apagamos el altavoz
            if (currentTrackIndex >= musicTracks.Count)
            {
                // With two tracks, successive presses go 0, 1, off, 0, so turning the speaker off
                // is one step of the cycle.
                currentTrackIndex = -1;
                speakerAudio.Stop();
                ShowMessage("¡ APAGADO !", 2f);
            }
            else
            {
                // Si no, cambiamos la música y la ponemos
                speakerAudio.clip = musicTracks[currentTrackIndex];
                speakerAudio.Play();
                ShowMessage("♪ " + musicTracks[currentTrackIndex].name + " ♪", 3f);
            }
        }

        private void ShowMessage(string text, float time)
        {
            screenMessage = text;
            messageTimer = time;
        }

        private bool IsPlayerClose()
        {
            // The main camera's position stands in for the player's; without a main camera,
            // interaction is blocked.
            if (Camera.main != null)
                return Vector3.Distance(transform.position, Camera.main.transform.position) <= interactionDistance;
            return false;
        }

        private void OnGUI()
        {
            if (messageTimer > 0)
            {
                GUIStyle textStyle = new GUIStyle();
                textStyle.fontSize = 40; 
                textStyle.normal.textColor = Color.white;
                textStyle.fontStyle = FontStyle.Bold;
                textStyle.alignment = TextAnchor.MiddleCenter;

                // The 400 by 200 label box is centred on screen.
                float boxLeft = Screen.width / 2 - 200;
                float boxTop = Screen.height / 2 - 100;

                GUIStyle shadowStyle = new GUIStyle(textStyle);
                shadowStyle.normal.textColor = Color.black;
                // The black copy is drawn first, offset by 2 pixels, so the white text drawn after
                // it sits on top with a shadow.
                GUI.Label(new Rect(boxLeft + 2, boxTop + 2, 400, 200), screenMessage, shadowStyle);
                GUI.Label(new Rect(boxLeft, boxTop, 400, 200), screenMessage, textStyle);
            }
        }
    }
}
