/*
 * Wraps a motion-controller library (gts.mc) and a TCP client, and adds logging and daily
 * test-data files for the form. Motion wrappers fall into groups: opening and configuring the
 * card, reading and setting I/O bits, jogging, trapezoid moves, homing, and decoding axis status.
 * Axis-targeted calls build a one-bit mask from a 1-based axis number. Log helpers serialize
 * enqueues on the shared logLock. File helpers build paths from the current date in "yyyyMMMdd"
 * form, so a writer and its matching reader or path helper must use the same layout. Most I/O and
 * file wrappers turn exceptions into return codes or silence instead of throwing.
 */
using ACCESS;
using DataVariables1;
using DSELight;
using Global1;
using HalconDotNet;
using HalconMdI;
using ImageControClass;
using ImageVariableClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using TcpIpPront1;

namespace velbevik
{
	public partial class JalmelinController : ImageControCs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TCP_Out_Client_Message(string str_Message)
		{
			// No exception handling here, so a send failure from tcpClient reaches the caller.
			this.tcpClient.SendMsess(str_Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CLR_TCP()
		{
			this.tcpClient.CloseConnect();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short GT_Open()
		{
			// The library's return code is passed back unchanged, so the caller must check it.
			short rC = gts.mc.GT_Open(0, 1);
			return rC;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Load_Config()
		{
			try
			{
				// A nonzero code only shows a message, which does not include the code, and
				// execution goes on to the status clear below. Only an exception skips that clear.
				short errorCode = gts.mc.GT_LoadConfig("c:\\pmac_no.cfg");
				if (errorCode != 0)
				{
					MessageBox.Show("ERR:", "MESSAGE INFO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				// Clears status from axis 1 with a count of 8, the same call that Axis_Org_Iint
				// makes.
				gts.mc.GT_ClrSts(1, 8);
			}
			catch (Exception)
			{
				MessageBox.Show("file not exits", "MESSAGE INFO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_CLR_Axis_Err(short Axis, short Count)
		{
			gts.mc.GT_ClrSts(Axis, Count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Gt_Axis_Zero_Posr(short Axis, short Count)
		{
			gts.mc.GT_ZeroPos(Axis, Count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Clos()
		{
			try
			{
				// Any exception from the close is swallowed, so the caller gets no sign that it
				// failed.
				gts.mc.GT_Close();
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Rest()
		{
			gts.mc.GT_Reset();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Get_Prf_Pos(short Axis, out double Current_Pos)
		{
			uint reserved;
			// Reads one axis (count 1) and throws away the reserved clock output.
			gts.mc.GT_GetPrfPos(Axis, out Current_Pos, 1, out reserved);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_GetEncPos(short Axis, short count, out double Current_Pos)
		{
			uint reserved;
			// The count is passed through unchanged, and the clock output is discarded as in
			// GT_Get_Prf_Pos.
			gts.mc.GT_GetEncPos(Axis, out Current_Pos, count, out reserved);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Gt_Get_Pos(short Axis, out int Current_Pos)
		{
			gts.mc.GT_GetPos(Axis, out Current_Pos);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GT_Open_ExtMdl()
		{
			// The module name is fixed, and the library's code is reduced to 0 or 1 below.
			short errorCode = gts.mc.GT_OpenExtMdl("PMC-LIO08-0309");
			if (errorCode != 0)
			{
				MessageBox.Show("ERR:", "MESSAGE INFO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// Every error code yields 1; success (0) yields 0.
			int result;
			if (errorCode != 0)
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Colse_ExtMdl()
		{
			try
			{
				gts.mc.GT_CloseExtMdl();
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Rest_ExtMdl()
		{
			try
			{
				gts.mc.GT_ResetExtMdl();
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GT_Load_ExtConfig()
		{
			try
			{
				short errorCode = gts.mc.GT_LoadExtConfig("c:\\pmac_no.cfg");
				if (errorCode != 0)
				{
					MessageBox.Show("ERR:", "MESSAGE INFO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception)
			{
				MessageBox.Show("file not exits", "MESSAGE INFO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Reports the level inverted: a set input bit gives statusValue 0 and a clear bit gives 1.
		/// For example, port 3 with inputBits 0b1000 gives 0. A port of 16 or more leaves
		/// statusValue unchanged but still returns 0. The library's own return code is ignored, so
		/// 1 means only that an exception occurred.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GT_Get_IO(int INPortNo, ref int statusValue, short iIoType)
		{
			try
			{
				int inputBits = 0;
				if (INPortNo < 16)
				{
					gts.mc.GT_GetDi(iIoType, out inputBits);
					if ((inputBits & (1 << INPortNo)) != 0)
					{
						statusValue = 0;
					}
					else
					{
						statusValue = 1;
					}
				}
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GT_Set_IO(short INPortNo, short statusValue)
		{
			try
			{
				if (INPortNo < 16)
				{
					// The output group is fixed at 12. statusValue is written as given, without
					// the inversion that GT_Get_IO applies when reading.
					gts.mc.GT_SetDoBit(12, INPortNo, statusValue);
				}
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void gGT_HandwheelInit()
		{
			gts.mc.GT_HandwheelInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void gGT_SetHandwheelStopDec(short slave, double decSmoothStop, double decAbruptStop)
		{
			gts.mc.GT_SetHandwheelStopDec(slave, decSmoothStop, decAbruptStop);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void gGT_StartHandwheel(short slave, short master, short masterEven, short slaveEven, short intervalTime, double acc, double dec, double vel, short stopWaitTime)
		{
			gts.mc.GT_StartHandwheel(slave, master, masterEven, slaveEven, intervalTime, acc, dec, vel, stopWaitTime);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void gGT_EndHandwheel(short slave)
		{
			gts.mc.GT_EndHandwheel(slave);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GT_Get_Ext_IO(short Module_Address, short INPortNo, ref int statusValue)
		{
			try
			{
				if (INPortNo < 16)
				{
					ushort bitValue;
					gts.mc.GT_GetExtIoBit(Module_Address, INPortNo, out bitValue);
					// Same inversion as GT_Get_IO: a module bit of 0 is reported as 1, and any
					// nonzero bit as 0.
					if (bitValue == 0)
					{
						statusValue = 1;
					}
					else
					{
						statusValue = 0;
					}
				}
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GT_Set_Ext_IO(short Module_Address, short INPortNo, ushort statusValue)
		{
			try
			{
				if (INPortNo < 16)
				{
					// The value is passed through unchanged, and ports of 16 or more are skipped
					// without an error.
					gts.mc.GT_SetExtIoBit(Module_Address, INPortNo, statusValue);
				}
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Jog_Add(short axis, double Speed, double acc, double dec)
		{
			// smooth is left at 0 and only acc and dec come from the caller. The axis is switched
			// to jog mode first, then given its parameters and a positive velocity. GT_Update
			// commits these for that axis's bit only: axis 1 gives mask 1, axis 3 gives mask 4.
			gts.mc.TJogPrm tJogPrm;
			tJogPrm.acc = 0.0;
			tJogPrm.dec = 0.0;
			tJogPrm.smooth = 0.0;
			tJogPrm.acc = acc;
			tJogPrm.dec = dec;
			gts.mc.GT_PrfJog(axis);
			gts.mc.GT_SetJogPrm(axis, ref tJogPrm);
			gts.mc.GT_SetVel(axis, Speed);
			int mask = 1 << (axis - 1);
			gts.mc.GT_Update(mask);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Jog_Dec(short axis, double Speed, double acc, double dec)
		{
			gts.mc.TJogPrm tJogPrm;
			tJogPrm.acc = 0.0;
			tJogPrm.dec = 0.0;
			tJogPrm.smooth = 0.0;
			tJogPrm.acc = acc;
			tJogPrm.dec = dec;
			gts.mc.GT_PrfJog(axis);
			gts.mc.GT_SetJogPrm(axis, ref tJogPrm);
			// The only difference from Jog_Add is the negated velocity, which reverses the jog
			// direction.
			gts.mc.GT_SetVel(axis, -Speed);
			int mask = 1 << (axis - 1);
			gts.mc.GT_Update(mask);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Axis_Stop(short axis)
		{
			int mask = 1 << (axis - 1);
			// Uses the same 1-based bit mask as the moves, with 0 as the second argument.
			gts.mc.GT_Stop(mask, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Axis_Org_Iint()
		{
			gts.mc.GT_ClrSts(1, 8);
			// Clears status from axis 1 with a count of 8 before home initialisation.
			gts.mc.GT_HomeInit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Axis_Org_Home(short axis, int Home_Distance, double Acc, double Dec, int Origin_Offset)
		{
			gts.mc.GT_Home(axis, Home_Distance, Acc, Dec, Origin_Offset);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Axis_Org2_Home(short axis, int Home_Distance, double Speed, double Acc, double Dec)
		{
			// Capture mode 1 is set before the move. The trap parameters are read back first, so
			// smoothTime and velStart keep their current values and only acc and dec change. The
			// axis then moves to Home_Distance at Speed.
			gts.mc.GT_SetCaptureMode(axis, 1);
			gts.mc.GT_PrfTrap(axis);
			gts.mc.TTrapPrm tTrapPrm;
			gts.mc.GT_GetTrapPrm(axis, out tTrapPrm);
			tTrapPrm.acc = Acc;
			tTrapPrm.dec = Dec;
			gts.mc.GT_SetTrapPrm(axis, ref tTrapPrm);
			gts.mc.GT_SetVel(axis, Speed);
			gts.mc.GT_SetPos(axis, Home_Distance);
			int mask = 1 << (axis - 1);
			gts.mc.GT_Update(mask);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Axis_Org_Go_Home(short axis, short mode, short Org_direction, int Home_Distance, double Speed, double Acc, double Dec)
		{
			// Enables the axis, reads its current home parameters and overwrites the main fields.
			// Both velocities are set to Speed and both search distances to Home_Distance, while
			// edge is forced to 0 and escapeStep to 1000.
			gts.mc.GT_AxisOn(axis);
			gts.mc.THomePrm tHomePrm;
			gts.mc.GT_GetHomePrm(axis, out tHomePrm);
			tHomePrm.mode = mode;
			tHomePrm.moveDir = Org_direction;
			tHomePrm.indexDir = Org_direction;
			tHomePrm.edge = 0;
			tHomePrm.velHigh = Speed;
			tHomePrm.velLow = Speed;
			tHomePrm.acc = Acc;
			tHomePrm.dec = Dec;
			tHomePrm.searchHomeDistance = Home_Distance;
			tHomePrm.searchIndexDistance = Home_Distance;
			tHomePrm.escapeStep = 1000;
			gts.mc.GT_GoHome(axis, ref tHomePrm);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Org_End_Status(short axis)
		{
			ushort homeState;
			gts.mc.GT_HomeSts(axis, out homeState);
			int result;
			if (homeState == 0)
			{
				// A home status of 0 maps to 0, 1 to 1 and 2 to 2. Every other value maps to 3.
				result = 0;
			}
			else
			{
				if (homeState == 1)
				{
					result = 1;
				}
				else
				{
					if (homeState == 2)
					{
						result = 2;
					}
					else
					{
						result = 3;
					}
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Org_End_Go_Status(short axis)
		{
			// The status is kept in the homeStatus field, so other code can read it after this
			// call. The run flag is inverted: run 0 gives 1, run 1 gives 0, and any other value
			// gives -1.
			gts.mc.GT_GetHomeStatus(axis, out this.homeStatus);
			int result;
			if (this.homeStatus.run == 0)
			{
				result = 1;
			}
			else
			{
				if (this.homeStatus.run == 1)
				{
					result = 0;
				}
				else
				{
					result = -1;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Axis_Step(short axis, int Pos, double Speed, double Acc, double Dec, short SmoothTime)
		{
			// Trap parameters are built from scratch here, not read back as in Axis_Org2_Home, and
			// velStart is forced to 0.
			gts.mc.TTrapPrm tTrapPrm;
			tTrapPrm.acc = Acc;
			tTrapPrm.dec = Dec;
			tTrapPrm.smoothTime = SmoothTime;
			tTrapPrm.velStart = 0.0;
			// Axes 1 to 3 get ten times Speed, so Speed 5 becomes velocity 50. Any other axis
			// moves at 1.0 whatever Speed is.
			double velocity = 1.0;
			if (axis == 1)
			{
				velocity = 10.0 * Speed;
			}
			if (axis == 2)
			{
				velocity = 10.0 * Speed;
			}
			if (axis == 3)
			{
				velocity = 10.0 * Speed;
			}
			gts.mc.GT_PrfTrap(axis);
			gts.mc.GT_SetTrapPrm(axis, ref tTrapPrm);
			gts.mc.GT_SetVel(axis, velocity);
			// Pos is the target position, and GT_Update with the axis bit commits the move for
			// that axis only.
			gts.mc.GT_SetPos(axis, Pos);
			int mask = 1 << (axis - 1);
			gts.mc.GT_Update(mask);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Get_Axis_Flag(short axis, ref Axis_Flag mAxis_Flag)
		{
			int value;
			uint reserved;
			// Each flag is overwritten on every call, so no old value survives. Bits 2, 16, 32,
			// 64, 128, 256, 512, 1024 and 2048 are decoded, and the other bits are ignored. For
			// example, value 1536 (512 + 1024) sets only bFlagServoOn and bFlagMotion.
			gts.mc.GT_GetSts(axis, out value, 1, out reserved);
			if ((value & 2) != 0)
			{
				mAxis_Flag.bFlagAlarm = true;
			}
			else
			{
				mAxis_Flag.bFlagAlarm = false;
			}
			if ((value & 16) != 0)
			{
				mAxis_Flag.bFlagMError = true;
			}
			else
			{
				mAxis_Flag.bFlagMError = false;
			}
			if ((value & 32) != 0)
			{
				mAxis_Flag.bFlagPosLimit = true;
			}
			else
			{
				mAxis_Flag.bFlagPosLimit = false;
			}
			if ((value & 64) != 0)
			{
				mAxis_Flag.bFlagNegLimit = true;
			}
			else
			{
				mAxis_Flag.bFlagNegLimit = false;
			}
			if ((value & 128) != 0)
			{
				mAxis_Flag.bFlagSmoothStop = true;
			}
			else
			{
				mAxis_Flag.bFlagSmoothStop = false;
			}
			if ((value & 256) != 0)
			{
				mAxis_Flag.bFlagAbruptStop = true;
			}
			else
			{
				mAxis_Flag.bFlagAbruptStop = false;
			}
			if ((value & 512) != 0)
			{
				mAxis_Flag.bFlagServoOn = true;
			}
			else
			{
				mAxis_Flag.bFlagServoOn = false;
			}
			if ((value & 1024) != 0)
			{
				mAxis_Flag.bFlagMotion = true;
			}
			else
			{
				mAxis_Flag.bFlagMotion = false;
			}
			if ((value & 2048) != 0)
			{
				mAxis_Flag.bFlagMotion2 = true;
			}
			else
			{
				mAxis_Flag.bFlagMotion2 = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void gGT_SetAxisBand(short axis, int band, int time)
		{
			gts.mc.GT_SetAxisBand(axis, band, time);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void gGT_AxisOn(short axis)
		{
			gts.mc.GT_AxisOn(axis);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int mmtopls(int axis, string mm1)
		{
			int pulses = 0;
			// Axes 1 to 4 all use 100 pulses per mm, and any other axis returns 0. For example,
			// "2.5" gives 250. Convert.ToInt32 rounds to the nearest integer with ties to even, so
			// 0.005 mm (0.5 pulses) gives 0. A non-numeric string throws, and nothing here catches
			// it.
			int pulsesPerMm = 100;
			double mm = Convert.ToDouble(mm1);
			if (axis == 1)
			{
				pulses = Convert.ToInt32(mm * pulsesPerMm);
			}
			else
			{
				if (axis == 2)
				{
					pulses = Convert.ToInt32(mm * pulsesPerMm);
				}
				else
				{
					if (axis == 3)
					{
						pulses = Convert.ToInt32(mm * pulsesPerMm);
					}
					else
					{
						if (axis == 4)
						{
							pulses = Convert.ToInt32(mm * pulsesPerMm);
						}
					}
				}
			}
			return pulses;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double Str_Double(NumericUpDown Numdow, int mul)
		{
			double result;
			try
			{
				// The decimal value goes through a string to a double and is then scaled: 1.5 with
				// mul 10 gives 15. Any failure yields 0.0.
				string valueText = Numdow.Value.ToString();
				double value = Convert.ToDouble(valueText);
				value *= mul;
				result = value;
			}
			catch (Exception)
			{
				result = 0.0;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void List_LOG(string message, ref Queue<string> List_Log)
		{
			// List_LOG and List_LOG_2 share logLock, so enqueues from different threads are
			// serialized. Milliseconds are not zero-padded, so 7 ms appears as "'7".
			object lockObject = this.logLock;
			lock (lockObject)
			{
				string milliseconds = DateTime.Now.Millisecond.ToString();
				string time = DateTime.Now.ToLongTimeString() + "'" + milliseconds;
				// The queued entry has the form "{time}message", with the message text exactly as
				// passed.
				string item = "{" + time + "}" + message;
				List_Log.Enqueue(item);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void List_LOG_2(string message, string color, ref Queue<OutputItem2> List_Log)
		{
			// Any exception is swallowed, so a failed enqueue drops the entry silently.
			try
			{
				object lockObject = this.logLock;
				lock (lockObject)
				{
					string milliseconds = DateTime.Now.Millisecond.ToString();
					string time = DateTime.Now.ToLongTimeString() + "'" + milliseconds;
					OutputItem2 item = new OutputItem2
					{
						msg = message,
						time = time,
						color = color
					};
					List_Log.Enqueue(item);
				}
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void List_WritTestDataTxt(string str)
		{
			// The returned line or "FAIL" is discarded, so callers of this wrapper cannot tell
			// whether the write failed.
			this.WritTestDataTxt(str);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string WritTestDataTxt(string str)
		{
			string result;
			try
			{
				// "MMM" is the culture's abbreviated month name, so each day gets one flat file
				// named after the date. The line is appended as given, without a time prefix. The
				// method returns the line, or "FAIL" on any exception.
				string dayName = DateTime.Now.ToString("yyyyMMMdd");
				string line = str;
				string logPath = Global.gGetTestDatalogDirPath() + "\\" + dayName + ".txt";
				StreamWriter streamWriter = new StreamWriter(logPath, true);
				streamWriter.WriteLine(line);
				streamWriter.Close();
				result = line;
			}
			catch (Exception)
			{
				result = "FAIL";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string WritTestDataImageTxt(string name, string str)
		{
			string result;
			try
			{
				string dayName = DateTime.Now.ToString("yyyyMMMdd");
				// Creates a per-day folder under the image-save directory when it is missing. The
				// file inside it is named after name.
				string dayDir = Global.gGetSrveimageDirPath() + "\\" + dayName;
				if (!Directory.Exists(dayDir))
				{
					Global.CreateFile(dayDir);
				}
				string time = DateTime.Now.ToLongTimeString();
				string fileDayName = DateTime.Now.ToString("yyyyMMMdd");
				// Unlike WritTestDataTxt, this prefixes each line with the time and a colon.
				string line = time + ":" + str;
				string filePath = string.Concat(new string[]
				{
					Global.gGetSrveimageDirPath(),
					"\\",
					fileDayName,
					"\\",
					name.ToString(),
					".txt"
				});
				StreamWriter streamWriter = new StreamWriter(filePath, true);
				streamWriter.WriteLine(line);
				streamWriter.Close();
				result = line;
			}
			catch (Exception)
			{
				result = "FAIL";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Path_DataTxt()
		{
			string dayName = DateTime.Now.ToString("yyyyMMMdd");
			// Builds the same path as WritTestDataTxt, so the two must change together.
			string result = Global.gGetTestDatalogDirPath() + "\\" + dayName + ".txt";
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReadTestDataTxt(string StaDate, ListView mlistView)
		{
			// The list is cleared before the existence check, so a missing file leaves it empty.
			// StaDate must use the same "yyyyMMMdd" form to match a written file.
			mlistView.Items.Clear();
			string dayName = StaDate;
			string filePath = Global.gGetTestDatalogDirPath() + "\\" + dayName.ToString() + ".txt";
			if (Global.If_File_Exists(filePath))
			{
				using (StreamReader streamReader = new StreamReader(filePath, Encoding.UTF8))
				{
					int lineNumber = 0;
					string line;
					while ((line = streamReader.ReadLine()) != null)
					{
						lineNumber++;
						int length = line.Length;
						int messageLength = length - 9;
						// Each line is expected to hold an 8-character time, one separator
						// character, then the message from index 9 onward. This is the layout
						// WritTestDataTxt produces when it is passed a time-prefixed string. A shorter
						// line is shown as it is, with an empty message.
						string time = line.Substring(0, Math.Min(8, length));
						// For example, "12:34:56 ok" has length 11, so the time is "12:34:56" and
						// messageLength 2 gives "ok". A 9-character line gives an empty message.
						string message = messageLength > 0 ? line.Substring(9, messageLength) : "";
						ListViewItem listViewItem = new ListViewItem(lineNumber.ToString());
						listViewItem.SubItems.Add(time);
						listViewItem.SubItems.Add(message);
						mlistView.Items.Add(listViewItem);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteCSV_txt(string ContentName, string TestResult)
		{
			string time = DateTime.Now.ToLongTimeString();
			string dayName = DateTime.Now.ToString("yyyyMMMdd");
			// These records go to dayName\dayName.txt inside a day subfolder, which is a different
			// file from WritTestDataTxt's flat dayName.txt.
			string dayDir = Global.gGetTestDatalogDirPath() + "\\" + dayName;
			if (!Directory.Exists(dayDir))
			{
				Global.CreateFile(dayDir);
			}
			List<string[]> rows = new List<string[]>();
			string[] row = new string[3];
			row[0] = time;
			row[1] = ContentName;
			row[2] = TestResult;
			// The 20-slot placeholder is replaced at index 0 at once, so only the three-field row
			// (time, name, result) is written.
			rows.Add(new string[20]);
			rows[0] = row;
			string filePath = string.Concat(new string[]
			{
				Global.gGetTestDatalogDirPath(),
				"\\",
				dayName,
				"\\",
				dayName,
				".txt"
			});
			Global.WriteCSV(filePath, true, rows);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReadCSV_txt(string strFile, ListView mlistView)
		{
			string dayName = strFile;
			// Reads the path that WriteCSV_txt writes. Each row must hold at least three fields,
			// since indices 0 to 2 are read without a check.
			string filePath = Global.gGetTestDatalogDirPath() + "\\" + dayName + "\\" + dayName + ".txt";
			mlistView.Items.Clear();
			if (Global.If_File_Exists(filePath))
			{
				List<string[]> rows = new List<string[]>();
				string[] row = new string[3];
				rows = Global.ReadCSV(filePath);
				int rowNumber = 0;
				for (int i = 0; i < rows.Count; i++)
				{
					rowNumber++;
					row = rows[i];
					ListViewItem listViewItem = new ListViewItem(rowNumber.ToString());
					listViewItem.SubItems.Add(row[0]);
					listViewItem.SubItems.Add(row[1]);
					listViewItem.SubItems.Add(row[2]);
					mlistView.Items.Add(listViewItem);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool If_File_Cope_CVS(string strFile, ref string strFile_pht)
		{
			string dayName = strFile;
			// Hands back the path through strFile_pht even when the file does not exist.
			string filePath = Global.gGetTestDatalogDirPath() + "\\" + dayName + "\\" + dayName + ".txt";
			strFile_pht = filePath;
			bool result;
			if (Global.If_File_Exists(filePath))
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Create_File(string str)
		{
			// A new file is created only when the path is not taken. An existing name shows a
			// message box and creates nothing.
			string filePath = Global.gGetPrcDirPath(str);
			if (!Global.If_File_Exists(filePath))
			{
				Global.CreateFileM(filePath);
			}
			else
			{
				MessageBox.Show("程式存在,请更换程式名称", "MESSAGE INFO");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Read_File(ListBox list)
		{
			try
			{
				list.Items.Clear();
				string dirPath = Global.gGetDataFileDirPath();
				DirectoryInfo directoryInfo = new DirectoryInfo(dirPath);
				// Only the names of ".prc" files in the data directory are listed. Any exception,
				// such as a missing directory, is swallowed and leaves the list as it was at that
				// point.
				FileInfo[] files = directoryInfo.GetFiles("*.prc");
				foreach (FileInfo fileInfo in files)
				{
					fileInfo.CreationTime.ToString();
					list.Items.Add(fileInfo.Name);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
