/*
 * Declares, as embedded COM interop types, the subset of the Windows Firewall API needed to open a
 * port globally. Control runs from INetFwMgr.LocalPolicy to INetFwPolicy.GetProfileByType, then to
 * the profile's GloballyOpenPorts collection. A configured INetFwOpenPort is passed to Add. Each
 * member is reached on the COM object through its DispId, so these numbers and the interface GUIDs
 * must stay as they are.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace NetFwTypeLib {
	[ComImportAttribute()]
	[GuidAttribute("174A0DDA-E9F9-449D-993B-21AB667CA456")]
	[TypeIdentifierAttribute()]
	public interface INetFwProfile
	{
		 
		/// <summary>
		/// Returns the collection of ports that are open for every program under this profile.
		/// </summary>
		[DispId(8)]
		INetFwOpenPorts GloballyOpenPorts
		{
			[DispId(8)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}

	[ComImportAttribute()]
	[GuidAttribute("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7")]
	[TypeIdentifierAttribute()]
	public interface INetFwOpenPort
	{
		 
		[DispId(1)]
		string Name
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		 
		/// <summary>
		/// Takes a NET_FW_IP_PROTOCOL_ value, such as 6 for TCP.
		/// </summary>
		[DispId(3)]
		NET_FW_IP_PROTOCOL_ Protocol
		{
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		 
		[DispId(4)]
		int Port
		{
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		 
		/// <summary>
		/// Controls which remote addresses the opened port accepts.
		/// </summary>
		[DispId(5)]
		NET_FW_SCOPE_ Scope
		{
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		 
		[DispId(7)]
		bool Enabled
		{
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
	}

	[ComImportAttribute()]
	[GuidAttribute("C0E9D7FA-E07E-430A-B19A-090CE82D92E2")]
	[TypeIdentifierAttribute()]
	public interface INetFwOpenPorts : IEnumerable
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Add([In] [MarshalAs(UnmanagedType.Interface)] INetFwOpenPort Port);
	}

	[ComImportAttribute()]
	[GuidAttribute("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
	[TypeIdentifierAttribute()]
	public interface INetFwPolicy
	{
		/// <summary>
		/// The profileType value reaches COM as its integer, so 0 selects the domain profile and 2
		/// the current one.
		/// </summary>
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		INetFwProfile GetProfileByType([In] NET_FW_PROFILE_TYPE_ profileType);
	}

	[ComImportAttribute()]
	[GuidAttribute("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
	[TypeIdentifierAttribute()]
	public interface INetFwMgr
	{
		[DispId(1)]
		INetFwPolicy LocalPolicy
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}

	
	[TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_PROFILE_TYPE_")]
	public enum NET_FW_PROFILE_TYPE_
	{
		/// <summary>
		/// No explicit values, so the members are 0 to 3 in declaration order; reordering them
		/// changes which profile is requested.
		/// </summary>
		NET_FW_PROFILE_DOMAIN,
		NET_FW_PROFILE_STANDARD,
		NET_FW_PROFILE_CURRENT,
		NET_FW_PROFILE_TYPE_MAX
	}

	 
	[TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_PROTOCOL_")]
	public enum NET_FW_IP_PROTOCOL_
	{
		/// <summary>
		/// TCP and UDP carry their IP protocol numbers, and 256 lies outside the 0 to 255 protocol
		/// range, so ANY cannot clash with a real protocol.
		/// </summary>
		NET_FW_IP_PROTOCOL_TCP = 6,
		NET_FW_IP_PROTOCOL_UDP = 17,
		NET_FW_IP_PROTOCOL_ANY = 256
	}

	 
	[TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_SCOPE_")]
	public enum NET_FW_SCOPE_
	{
		/// <summary>
		/// Implicitly numbered from 0 in declaration order, like the profile enum.
		/// </summary>
		NET_FW_SCOPE_ALL,
		NET_FW_SCOPE_LOCAL_SUBNET,
		NET_FW_SCOPE_CUSTOM,
		NET_FW_SCOPE_MAX
	}
}
