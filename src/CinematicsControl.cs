/*
 * Plays one cinematic at a time from a singleton that survives scene loads. StartCinematic
 * restarts the LoadCinematic coroutine, which picks a MovieTexture by scene name, loads that
 * movie's SRT subtitle file for the saved language, and starts video and audio together. Each
 * frame, Update toggles pause on Space, treats a movie that is neither playing nor paused as
 * finished (hiding the UI and raising endCinematics), and calls ShowSubtitleInScreen. The nested
 * DataSrtFile parses subtitle blocks into a dictionary keyed from 1 in file order, and they are
 * shown one after another by comparing the AudioSource time with each block's start and end.
 * LoadSubtitle resets the shared timing fields and ShowSubtitleInScreen advances them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The required AudioSource plays the movie's audioClip, and its time is the clock the subtitles
/// follow.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CinematicsControl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the first instance; any later copy destroys its own GameObject.
    /// </summary>
    public static CinematicsControl instance;
    /// <summary>
    /// Raised by Update when a movie stops without being paused; cleared when LoadCinematic starts
    /// a movie or when setEndCinematics is called.
    /// </summary>
    public bool endCinematics = false;

    /// <summary>
    /// Names that may still be played: LoadCinematic only plays a name found here, and playing
    /// Bohio removes it until InitCinematicsList restores it.
    /// </summary>
    public List<string> scenesToLoadCinematics;
    /// <summary>
    /// Read by fixed position: index 0 for Bohio, 1 for Campamento, 2 for Menus, so the order in
    /// the list must match.
    /// </summary>
    public List<MovieTexture> cinematicsScenes;


    private string fileSubtitleName = string.Empty;
    private List<string> texSubtitles;
    private MovieTexture movie;
    private AudioSource audio;

    private DataSrtFile dataSrt;
    /// <summary>
    /// Block fetched but not yet shown; null tells ShowSubtitleInScreen to fetch the block keyed
    /// nextBlockSubtitle on its next call.
    /// </summary>
    private DataSrtFile valueBlockSubtitle;
    /// <summary>
    /// Parsed blocks keyed 1, 2, 3 in file order; null when parsing threw.
    /// </summary>
    private Dictionary<int, DataSrtFile> subtitle;
    /// <summary>
    /// Maps each scene name to the list index where it was first found; a name is added only once.
    /// </summary>
    private Dictionary<string, int> CinematicsPlayed;
    private int fps;
    /// <summary>
    /// Key of the next block to fetch; starts at 1 and goes up by one each time a block is shown.
    /// </summary>
    private int nextBlockSubtitle;
    private int idioma;
    private string playingCinematics;

    public Text texUISubtitle;

    private FileInfo theSourceFile;
    private float time;
    /// <summary>
    /// End of the block shown last and start of the block fetched after it; their difference
    /// decides whether the text is cleared in the gap between them.
    /// </summary>
    private float LastfinishTime = 0f;
    private float NextinicTime = 0f;
    private float timeAudio;
    private float inicTime;
    private float finishTime;
    private float timeCinematics;
    private bool isShowSubtitle = false;
    /// <summary>
    /// Lets Update tell a paused movie from a finished one, since neither reports isPlaying.
    /// </summary>
    private bool paused = false;

    // Use this for initialization
    void Start()
    {
        nextBlockSubtitle = 1;
        CinematicsPlayed = new Dictionary<string, int>();

        // The first RawImage among the children, inactive ones included, is the video surface; it
        // stays hidden until Update sees a movie playing.
        GetComponentsInChildren<RawImage>(true)[0].gameObject.SetActive(false);
        GetComponentsInChildren<RawImage>(true)[0].enabled = false;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }                
        // Uses instance rather than this, so even when a duplicate is being destroyed the
        // surviving object is the one kept across loads.
        DontDestroyOnLoad(instance.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Update Played Video                 
        if (movie)
        {
            fps = Mathf.RoundToInt(1f / Time.unscaledDeltaTime);

            // Pausar La cinemática
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space pauses only when both video and audio are playing; in any other state it
                // starts both, which is also how a pause is resumed.
                if (movie.isPlaying && audio.isPlaying)
                {
                    movie.Pause();
                    audio.Pause();
                    paused = true;
                }
                else
                {
                    movie.Play();
                    audio.Play();
                    paused = false;
                }
            }

            // A movie that has stopped, and is not paused, is treated as finished: the UI is hidden
            // and endCinematics is raised.
            if (movie.isPlaying || paused)
            {
                // Shown again every frame while playing or paused, undoing the hiding done in
                // Start and LoadCinematic.
                GetComponentsInChildren<RawImage>(true)[0].gameObject.SetActive(true);
                GetComponentsInChildren<RawImage>(true)[0].enabled = true;
            }
            else
            {

                Cursor.visible = true;

                GetComponentsInChildren<VerticalLayoutGroup>(true)[0].gameObject.SetActive(false);
                GetComponentsInChildren<RawImage>(true)[0].gameObject.SetActive(false);
                // The object tagged MenuUI is hidden only when a movie ends in the Menus scene
                // before the game is finished.
                if(Manager.SceneManager.current_level == "Menus" && !Manager.SceneManager.finish_game)
                {
                    GameObject.FindWithTag("MenuUI").SetActive(false);
                }
                
                // Clearing movie stops Update from entering this branch again, so the end is
                // handled once.
                movie.Stop();
                movie = null;
                endCinematics = true;
                // Only Bohio is removed from the list, so it plays once per list while the other
                // cinematics can play again.
                if(playingCinematics == "Bohio")
                {
                    DeleteCinematicsPlay(playingCinematics);
                }                              
            }
            // Se actualizar el subtitulo con respecto al tiempo del audio.
            if (audio.isPlaying)
            {
                timeAudio = audio.time;
            }
            ShowSubtitleInScreen();
        }
    }

    /// <summary>
    /// Resets the playable names to the three that LoadCinematic maps to movies, which brings Bohio
    /// back after it has played.
    /// </summary>
    public void InitCinematicsList()
    {
        scenesToLoadCinematics.Clear();
        scenesToLoadCinematics.Add("Bohio");
        scenesToLoadCinematics.Add("Campamento");
        scenesToLoadCinematics.Add("Menus");
    }
    
    /// <summary>
    /// Removes the first matching name and clears the current movie and name; returns false only
    /// for a null name.
    /// </summary>
    private bool DeleteCinematicsPlay(string nameScene)
    {
        if(nameScene != null)
        {
            scenesToLoadCinematics.Remove(nameScene);
            movie = null;
            playingCinematics = string.Empty;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Works on one block at a time while audio plays: fetch block nextBlockSubtitle, show it while
    /// the audio time is inside its range, then move the key on. Shown text stays on screen until a
    /// clearing check below removes it or the next block replaces it.
    /// </summary>
    private void ShowSubtitleInScreen()
    {        
        if (audio.isPlaying)
        {
            
            timeCinematics = audio.time;                        
            if (subtitle != null)
            {
                if (valueBlockSubtitle == null)
                {
                    subtitle.TryGetValue(nextBlockSubtitle, out valueBlockSubtitle);
                    if (valueBlockSubtitle != null)
                    {
                        inicTime = valueBlockSubtitle.startTime;
                        finishTime = valueBlockSubtitle.endTime;
                        texSubtitles = valueBlockSubtitle.subtitles;
                        if (isShowSubtitle)
                        {
                            // Only after a block has been shown does the newly fetched start
                            // become NextinicTime, pairing it with LastfinishTime for the gap
                            // check.
                            NextinicTime = inicTime;
                            isShowSubtitle = false;
                        }
                    }
                }
            }
            // limpiar el subtitulo entre dos subtitulos que esten cercanos
            if (NextinicTime - LastfinishTime >= 0.45f)
            {
                if(timeCinematics > LastfinishTime)
                {
                    CleanListTex();
                    Debug.Log("Entrooo");
                }                
            }

            // Showing a block also consumes it: the key advances and valueBlockSubtitle is reset,
            // so the next call fetches the following block. The first text line is read without a
            // check, so each block is expected to have one.
            if (texSubtitles != null && timeCinematics >= inicTime && timeCinematics <= finishTime)
            {
                CleanListTex();
                var text = texSubtitles[0].Trim();

                for (int i = 1; i < texSubtitles.Count; i++)
                {
                    text = text + "\n" + texSubtitles[i].Trim();
                }
                texUISubtitle.text = text;
                LastfinishTime = finishTime;
                isShowSubtitle = true;
                nextBlockSubtitle++;
                valueBlockSubtitle = null;
            }
            else
            {
                // When no further block exists, the last block's times remain, so this clears the
                // text once the audio is within 0.1 s of that end or past it.
                if(finishTime - timeCinematics <= 0.1f)
                {
                    CleanListTex();
                }
            }            
        }                

    }

    private void CleanListTex()
    {
        if(texUISubtitle != null)
        {
            texUISubtitle.text = string.Empty;
        }
    }

    private void UpdateLanguaje()
    {
        // PlayerPrefs gives 0 when the key was never saved, which selects spanish.
        idioma = PlayerPrefs.GetInt("Lang");
    }

    /// <summary>
    /// Returns an open reader for the subtitle file, or null when it does not exist. Example: a
    /// movie named intro with Lang 1 opens
    /// Application.dataPath/Resources/Customs/animatica/intro.english.srt; any Lang other than 1
    /// uses spanish.
    /// </summary>
    private StreamReader CargartextoPlano(string numberCinematics)
    {
        UpdateLanguaje();
        var language = "spanish";
        if (idioma == 0)
        {
            language = "spanish";
        }
        else if (idioma == 1)
        {
            language = "english";
        }

        FileInfo theSourceFile = new FileInfo(Application.dataPath + "/Resources/Customs/animatica/" + numberCinematics + "." + language + ".srt");

        StreamReader reader = null;
        if (theSourceFile != null && theSourceFile.Exists)
        {
            reader = theSourceFile.OpenText();

            return reader;
        }
        return reader;
    }

    public void StartCinematic(string nameScene)
    {
        // Stopping by name first cancels a load still waiting in its delay, so only the latest
        // scene name is loaded.
        StopCoroutine("LoadCinematic");
        StartCoroutine("LoadCinematic", nameScene);
    }

    public IEnumerator LoadCinematic(string nameScene)
    {
        GetComponentsInChildren<VerticalLayoutGroup>(true)[0].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);


        try
        {
            // A name absent from the list, such as Bohio after it has played, leaves movie
            // unchanged, so a null movie reaches the error log below.
            for (int i = 0; i < scenesToLoadCinematics.Count; i++)
            {
                if (scenesToLoadCinematics[i] == nameScene)
                {
                    if (nameScene == "Bohio")
                    {
                        movie = cinematicsScenes[0];
                    }
                    else if (nameScene == "Campamento")
                    {
                        movie = cinematicsScenes[1];
                    }
                    else if (nameScene == "Menus")
                    {
                        movie = cinematicsScenes[2];
                    }
                    playingCinematics = nameScene;
                    if (!CinematicsPlayed.ContainsKey(nameScene))
                    {
                        CinematicsPlayed.Add(nameScene, i);
                    }
                    break;
                }
            }
            
            if (movie)
            {
                // The subtitle file is looked up by the movie asset's name, not by the scene name.
                fileSubtitleName = movie.name;
                var subtitleLoaded = LoadSubtitle(CargartextoPlano(fileSubtitleName));
                
                endCinematics = false;
                if (subtitleLoaded)
                {                    
                    GetComponentsInChildren<RawImage>(true)[0].gameObject.SetActive(false);
                    GetComponentsInChildren<RawImage>(true)[0].enabled = false;

                    // The RawImage is kept hidden while it gets the movie texture; Update makes it
                    // visible once the movie is playing.
                    GetComponentsInChildren<RawImage>(true)[0].texture = movie;
                    audio = GetComponent<AudioSource>();
                    audio.clip = movie.audioClip;
                    audio.gameObject.SetActive(true);
                    audio.enabled = true;                    
                    // Video and audio are started together only when neither is running, which
                    // keeps their times aligned for the subtitles.
                    if (!movie.isPlaying && !audio.isPlaying)
                    {
                        movie.Play();
                        audio.Play();
                    }
                }
                else
                {
                    audio = GetComponent<AudioSource>();
                    audio.clip = movie.audioClip;
                    if (!movie.isPlaying && !audio.isPlaying)
                    {
                        movie.Play();
                        audio.Play();
                    }
                    GetComponentsInChildren<VerticalLayoutGroup>(true)[0].gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.Log("Error cargando el video");
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            yield break;
        }
        yield return new WaitForSeconds(2);
        StopCoroutine("LoadCinematic");
    }

    private bool LoadSubtitle(StreamReader fileName)
    {
        // A new movie starts again from its first block, with no times or text left from the last.
        nextBlockSubtitle = 1;
        valueBlockSubtitle = null;
        texSubtitles = null;
        inicTime = finishTime = LastfinishTime = NextinicTime = 0f;
        isShowSubtitle = false;
        // Each call parses a new file; a null reader yields an empty dictionary and a parse error
        // yields null, and in both cases no subtitle is shown.
        dataSrt = new DataSrtFile();
        subtitle = dataSrt.ProcessFile(fileName);
        return true;
    }

    public void setEndCinematics()
    {
        endCinematics = false;
    }

    // Instance data Str File subtitle separe with time
    private class DataSrtFile
    {
        public float startTime;
        public float endTime;
        public List<string> subtitles;

        public DataSrtFile()
        {
        }

        public DataSrtFile(List<string> blockSubtitle)
        {
            string[] time = blockSubtitle[1].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            startTime = (float)TimeSpan.Parse(time[0].Replace(',', '.')).TotalSeconds;
            endTime = (float)TimeSpan.Parse(time[2].Replace(',', '.')).TotalSeconds;
            // The text lines are copied into a new list, so the caller can clear its block list
            // afterwards.
            subtitles = new List<string>();

            for (int e = 2; e < blockSubtitle.Count; e++)
            {
                subtitles.Add(blockSubtitle[e]);
            }
        }

        ~DataSrtFile()
        {
            startTime = 0f;
            endTime = 0f;
            if (subtitles != null)
            {
                subtitles.Clear();
            }
        }

        /// <summary>
        /// Reads all lines trimmed, then groups them into blocks separated by blank lines, numbered
        /// 1, 2, 3 in file order to match how ShowSubtitleInScreen walks nextBlockSubtitle; the
        /// file's own cue numbers are not used as keys.
        /// </summary>
        public Dictionary<int, DataSrtFile> ProcessFile(StreamReader fileStreamReader)
        {
            try
            {
                Dictionary<int, DataSrtFile> blocks = new Dictionary<int, DataSrtFile>();
                List<string> blockSubtitle = new List<string>();

                List<string> textoLineas = new List<string>();
                int dataBlock = 0;

                if (fileStreamReader != null)
                {
                    // The using disposes the reader passed in, so the file is closed once it has
                    // been read.
                    using (fileStreamReader)
                    {
                        String lineasTexto;
                        while ((lineasTexto = fileStreamReader.ReadLine()) != null)
                        {
                            textoLineas.Add(lineasTexto.Trim());
                        }
                    }
                }
                else
                {
                    Debug.Log("Entroooooooooooooooouuuuuuuuuuuuuuuuuuuuu");
                }

                
                for (int i = 0; i < textoLineas.Count; i++)
                {
                    // si la linea esta vacia 
                    if (textoLineas[i].Length == 0)
                    {
                        // Several blank lines in a row create no empty block, because a block is
                        // added only when lines have gathered.
                        if(blockSubtitle.Count > 0)
                        {
                            dataBlock = dataBlock + 1;
                            blocks.Add(dataBlock, new DataSrtFile(blockSubtitle));
                            blockSubtitle.Clear();
                        }

                    }
                    else
                    {
                        blockSubtitle.Add(textoLineas[i]);
                    }
                }
                // Add las ultimas lineas en caso de no existir lineas vacias
                if (blockSubtitle.Count > 0)
                {
                    dataBlock = dataBlock + 1;
                    blocks.Add(dataBlock, new DataSrtFile(blockSubtitle));
                    blockSubtitle.Clear();
                }

                return blocks;
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
                return null;
            }
        }
    }
}
