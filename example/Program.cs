/*
 * The host's part for level 5 on the stand-in engine: builds the scene in code, delivers the
 * mixer's arrival at its destination and the pump's button clicks, plays the frames and prints
 * what the scripts did after each step.
 */
using System;
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;

// Builds the level-5 scene in code before the first frame, so the scripts' level checks already
// see 5 when they run. The GameManager, MissionAI, ProgressBar and camera rig stand for the scene
// singletons, and the mixer is wired to the pump's object, controls and camera point. The host
// then delivers two inputs, the arrival at the destination and the pump's buttons, playing frames
// between them. After each step, Show reads the screens, controls and camera anchor that the
// scripts are expected to have switched.
Preferences.Instance.Level = 5;
// Objects that start switched off, so the printout shows whether a script turned them on.
GameObject Hidden(string name) { GameObject g = new GameObject(name); g.SetActive(false); return g; }
// Each component gets an object of its own.
T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

GameManager game = Add<GameManager>("GameManager");
game.levelCompleteScreen = Hidden("LevelCompleteScreen");
game.gameOverScreen = Hidden("GameOverScreen");
game.blinkScreen = Hidden("BlinkScreen");
MissionAI mission = Add<MissionAI>("MissionAI");
mission.briefing = Hidden("Briefing");
// The story text lives on the briefing object, so hiding the briefing hides the text too.
mission.txtStory = mission.briefing.AddComponent<Text>();
mission.driveControls = new GameObject("DriveControls");
// Mission figures for this level.
mission.taskToDo = 2;
mission.completePercentage = 90;
ProgressBar progress = Add<ProgressBar>("ProgressBar");
progress.progressBar = Hidden("ProgressPanel");
progress.progressCount = Add<Text>("ProgressCount");
progress.fillImage = Add<Image>("ProgressFill");
// Show prints the camera's Anchor, which the mixer and pump set when they hand over the view.
CameraController cameraRig = Add<CameraController>("Camera");

// Pump parts that are hidden here are expected to appear during filling: the controls, the
// particles and the arrow.
PumpFiller pump = Add<PumpFiller>("Pump");
pump.controlsParent = new GameObject("PumpControls");
pump.controls = Hidden("FillingControls");
pump.part6 = new GameObject("Part6");
pump.part5 = new GameObject("Part5");
pump.fillingParticles = Hidden("PumpParticles");
pump.pointArrow = Hidden("PointArrow");
// Passed to StartFilling as the clicked button, which the pump hides.
GameObject fillButton = new GameObject("FillButton");

// The Rigidbody is there for the destination handling, which in the tests sets its drag.
Mixture mixer = new GameObject("Mixer", typeof(Mixture), typeof(Rigidbody)).GetComponent<Mixture>();
mixer.rotatePart = new GameObject("Drum");
mixer.fillingParticles = Hidden("MixerParticles");
// The mixer hands the camera and controls over to these pump objects.
mixer.pump = pump.gameObject;
mixer.pumpControls = pump.controlsParent;
mixer.camFollwPart = new GameObject("PumpCameraPoint");
// In level 5 the mixer is moved here 1.5 s after the destination, behind the blink screen.
mixer.level5NewPosition = new GameObject("PumpSpot");
mixer.level5NewPosition.transform.position = new Vector3(40, 0, 12);

// Anchor is null until a script has pointed the camera somewhere, so the name is read with ?.
void Show(string step) => Console.WriteLine($"{step}\n  progress {progress.progressCount.text}, mixer at {mixer.transform.position}, "
	+ $"blink {game.blinkScreen.activeSelf}, drive controls {mission.driveControls.activeSelf}, pump controls {pump.controlsParent.activeSelf}, "
	+ $"filling controls {pump.controls.activeSelf}, camera on {cameraRig.Anchor?.gameObject.name}, briefing {mission.briefing.activeSelf} "
	+ $"\"{mission.txtStory.text}\", level complete {game.levelCompleteScreen.activeSelf}");

// Five frames; the first one runs Start on every active script.
Engine.Play(0.1f);
Show("Start");
// There is no physics in this engine, so the trigger contact is delivered by hand as a message
// carrying the collider.
GameObject destination = new GameObject("DestinationTrigger", typeof(BoxCollider)) { tag = "Destination" };
mixer.gameObject.SendMessage("OnTriggerEnter", destination.GetComponent<BoxCollider>());
// At 1.5 s the mixer should have jumped to (40, 0, 12) with the camera on the pump, and the blink
// is still showing at 2 s.
Engine.Play(2);
Show("Mixer reached the destination, 2 s later");
// 8.1 s after arrival in all: in the tests a second blink comes at 6.5 s and the pump controls at
// 8 s.
Engine.Play(6.1f);
Show("8 s after the destination");
// In the tests part6 reaches 310 degrees at 5 s and part5 270 at 10 s, when the filling controls
// come on.
pump.StartFilling(fillButton);
// 10.1 s covers both the part6 and part5 turns.
Engine.Play(10.1f);
Show($"StartFilling clicked, 10 s later (part6 at {pump.part6.transform.localEulerAngles}, part5 at {pump.part5.transform.localEulerAngles})");
// In the tests the level-complete screen appears on the third call.
for (int task = 1; task <= 3; task++)
	pump.MissionDone();
Show("MissionDone called three times");
