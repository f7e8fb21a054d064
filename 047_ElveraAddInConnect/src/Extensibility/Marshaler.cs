/*
 * Declares the COM add-in contract the Office host calls on connect, add-in updates, startup
 * completion, shutdown start and disconnect. ComImport and TypeIdentifier with fixed GUIDs let
 * these local declarations match the host's types, so the GUIDs and DispIds must stay as they are.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Extensibility
{
	[ComImport]
	[TypeIdentifier]
	[Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
	public interface IDTExtensibility2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnConnection([In][MarshalAs(UnmanagedType.IDispatch)] object Application, [In] ext_ConnectMode ConnectMode, [In][MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array custom);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In] ref Array custom);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void OnAddInsUpdate([In] ref Array custom);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void OnStartupComplete([In] ref Array custom);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void OnBeginShutdown([In] ref Array custom);
	}
	[Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
	[TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_ConnectMode")]
	public enum ext_ConnectMode
	{
		ext_cm_AfterStartup,
		ext_cm_Startup,
		ext_cm_External,
		ext_cm_CommandLine,
		ext_cm_Solution,
		ext_cm_UISetup
	}
	[Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
	[TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_DisconnectMode")]
	public enum ext_DisconnectMode
	{
		ext_dm_HostShutdown,
		ext_dm_UserClosed,
		ext_dm_UISetupComplete,
		ext_dm_SolutionClosed
	}
}
