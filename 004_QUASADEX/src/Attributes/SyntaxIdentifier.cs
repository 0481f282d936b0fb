/*
 * Assigns each syntax kind a fixed integer: Unspecified is 0, Context is -1, and every other
 * member runs without gaps from 1 to 351. Because each member carries an explicit number, the
 * number identifies a kind, not the declaration order. The enum is marked with PersistedEnumValues
 * from Common and has no Flags attribute, so values stand alone and are never meant to be combined
 * bitwise. Related names are often scattered across the range, so no span of numbers can be read
 * as a category.
 */
using System;
using Common;

namespace QUASADEX.Attributes
{
	/// <summary>
	/// With no explicit base type the enum is backed by Int32, so the range -1 to 351 leaves ample
	/// headroom for new members.
	/// </summary>
	[PersistedEnumValues]
	public enum SyntaxIdentifier
	{
		/// <summary>
		/// Zero is what default(SyntaxIdentifier) and any unassigned field of this type hold, so
		/// Unspecified is the value seen when nothing was set.
		/// </summary>
		Unspecified = 0,
		/// <summary>
		/// Context is the only negative member, so code that uses these values as an index or an
		/// unsigned quantity must handle -1 separately.
		/// </summary>
		Context = -1,
		
		/// <summary>
		/// Values from 1 upward run without gaps to 351, so a new member takes the next free
		/// number, 352; reusing or shifting an existing number would change which name an existing
		/// integer maps to.
		/// </summary>
		Stream = 1,
		JSON = 2,
		XML = 3,
		Text = 4,

		GUID = 5,
		Boolean = 6,

		ByteArray = 7,

		DateTime = 8,
		String = 9,
		/// <summary>
		/// Integer is 10, while Integer64 is 74, DoubleNumber 246 and Decimal 339, so a range check
		/// on the value cannot find the numeric kinds.
		/// </summary>
		Integer = 10,

		ObjectArray = 11,
		Enumeration = 12,

		ChangeSet = 13,

		Test1 = 14,
		Test2 = 15,

		/// <summary>
		/// CommandRequest (16) and CommandResult (17) are adjacent, but CommandStatus is 25 and
		/// CommandSequence 67, so command kinds have to be matched member by member.
		/// </summary>
		CommandRequest = 16,
		CommandResult = 17,

		AuthenticationRequest = 18,
		SessionAuthenticateResult = 19,

		LogItemCollection = 20,
		LogItem = 21,

		/// <summary>
		/// SessionIdentifier at 22 sits apart from the other session members, such as 30 to 34,
		/// SessionConnectCommand at 101 and SessionDisconnectReason at 325.
		/// </summary>
		SessionIdentifier = 22,

		Encapsulated = 23,
		Protected = 24,

		CommandStatus = 25,
		
		InstallListCommand = 26,

		ComponentResultCollection = 27,
		ComponentResult = 28,

		PartialTypeReference = 29,

		/// <summary>
		/// SessionAnnounce through SessionTerminator take the consecutive values 30 to 34.
		/// </summary>
		SessionAnnounce = 30,
		SessionInquiry = 31,
		SessionStatusRequest = 32,
		SessionStatusResult = 33,
		SessionTerminator = 34,

		TargetRoutingInfo = 35,
		KeyDescriptor = 36,

		Publication = 37,
		Title = 38,
		PublicationIdentity = 39,
		PublisherRole = 40,
		ParticipantRole = 41,
		IdentityReference = 42,
		PublicationSignature = 43,
		PublicationDescription = 44,
		PublicationNamespaceContent = 45,

		TcpEndPointDescriptor = 46,

		HttpEndPointDescriptor = 47,

		NamespaceStreamLocator = 48,
		NamespaceContainerLocator = 49,
		NamespacePathSpecifier = 50,

		PublicationKey = 51,

		InstallPlatformCommand = 52,

		PackageDependencyElement = 53,
		PackageReference = 54,
		PackageIdentifier = 55,
		DigestQualifier = 56,
		PackageVersion = 57,

		ObjectReference = 58,

		PrefixQualifier = 59,

		AttachmentContentReference = 60,
		DefaultStorageLocator = 61,

		KeywordQualifier = 62,
		KeywordCollection = 63,

		PackageStreamLocator = 64,

		StreamContentReference = 65,
		AttachmentLocator = 66,

		CommandSequence = 67,

		SetCommand = 68,
		NamespaceOpenCommand = 69,

		NamespaceLocalLocator = 70,

		SessionCaptureSequence = 71,
		SessionObjectCaptureItem = 72,
		SessionAssetCaptureItem = 73,

		Integer64 = 74,
		StorageOpenCubeCommand = 75,

		PackageStageElement = 76,

		SourceStage = 77,
		UserStage = 78,

		CommandSignatureContentType = 79,

		ExpirationElement = 80,
		/// <summary>
		/// CertificateRevoked through CertificateDisabled occupy 81 to 84, while
		/// CertificateMissingReason (145) and CertificateNotFound (163) lie outside that block.
		/// </summary>
		CertificateRevoked = 81,
		CertificateFresh = 82,
		CertificateCompromised = 83,
		CertificateDisabled = 84,
		AuthorityRole = 85,
		ECICertificateContentType = 86,

		QualifiedNameElement = 87,
		QualifierSequence = 88,
		QualifierSeparator = 89,

		AssetListCommand = 90,
		ServiceLocator = 91,

		CertificateAuthorityStereoType = 92,

		AssetIdentifier = 93,
		AuthorityCertificateRequestCommand = 94,
		AuthorityCertificateRequestResult = 95,
		AuthorityCertificateStatusCommand = 96,

		AuthorRole = 97,

		IdentityInquiryCommand = 98,

		ContentTypeCollection = 99,
		PresentationPackageIntent = 100,
		SessionConnectCommand = 101,

		RouterAnnouncementMessage = 102,
		RouterAdapterAnnouncement = 103,

		AssetResult = 104,
		AssetResultItem = 105,

		/// <summary>
		/// UnspecifiedStereoType (106) is distinct from Unspecified (0): the two compare unequal,
		/// and only the latter is the default value.
		/// </summary>
		UnspecifiedStereoType = 106,
		TargetLocator = 107,
		CubeRestContentType = 108,
		ExceptionErrorInfo = 109,
		IdentityStatusResultCollection = 110,
		IdentityStatusResult = 111,
		StereoTypeElement = 112,
		IsNameOf = 113,

		IsOperatorOf = 114,
		TrustListIntent = 115,
		KeyTrustElement = 116,
		DomainManifest = 117,
		DomainAuthority = 118,
		RemotePrincipalRequestCommand = 119,
		RemotePrincipalResponseResult = 120,

		DynamicTypeReference = 121,
		SourceCodeTypeReference = 122,
		MacroStereoType = 123,
		ServerStereoType = 124,
		PrincipalStereoType = 125,
		SessionManagerStereoType = 126,

		PublicationRecordStereoType = 127,
		/// <summary>
		/// Members ending in StereoType range from 92 to 307 and are not kept together, so their
		/// position in the list says nothing about kind.
		/// </summary>
		PackageStereoType = 128,
		NamespaceStereoType = 129,

		FragmentationHeader = 130,
		CompressedStreamLocator = 131,
		EncryptedStreamLocator = 132,

		MailMessageIdentifier = 133,
		RecipientRole = 134,
		SenderRole = 135,
		EncryptionCryptogram = 136,
		EncryptionResult = 137,
		EncryptedPublicationContentType = 138,
		PublicationStorageElement = 139,
		FullKeyTrust = 140,
		RuntimeTypeReference = 141,
		RouterStereoType = 142,
		NavigateIntent = 143,
		MailSubmitIntent = 144,
		CertificateMissingReason = 145,
		Persona = 146,
		Device = 147,
		DomainStorageLocator = 148,
		NetworkStorageLocator = 149,
		DigestStreamLocator = 150,
		CommandTypeDescriptor = 151,
		CommandTypeSetDescriptor = 152,
		SessionExitCommand = 153,
		BinaryContentSpecifier = 154,
		MediaHeader = 155,
		AuthorityServiceSpecifier = 156,
		IdentityServiceSpecifier = 157,
		ServerRegisterCommand = 158,
		HandlerMapping = 159,
		ShellHandlerFactory = 160,
		CubeHandlerFactory = 161,
		RemotePrincipalStatus = 162,
		CertificateNotFound = 163,
		KeyStoreManagerIntent = 164,
		KeyIdentifier = 165,
		StorageServiceSpecifier = 166,
		HandshakeServiceSpecifier = 167,
		UdpEndPointDescriptor = 168,
		CubeClusterManifest = 169,
		ExtensionStereoType = 170,
		SessionCacheStorageLocator = 171,
		StorageStreamLocator = 172,
		PlainTextContent = 173,

		PackageEssentialElement = 174,
		ExecutableActionStereoType = 175,
		TrustListPublicationKind = 176,
		RemotePrincipalOpen = 177,
		DefaultBlockHeader = 178,
		KeyExchange1675ContentType = 179,
		KeyExchangeContainer = 180,
		EmptyObject = 181,
		CredentialValidatorElement = 182,
		InstallationPersistentState = 183,
		TemplateActionStereoType = 184,
		PackageExcludeFilterElement = 185,
		UserInterfaceApplication = 186,
		PublicationStorageBindingElement = 187,
		HtmlContentType = 188,
		QuasadexDomainAcquisitionServiceSpecifier = 189,
		DomainAcquisitionRequest = 190,
		DomainAcquisitionResponse = 191,
		SessionUseCommand = 192,
		QuasadexShellServiceSpecifier = 193,
		SharedFolderPublication = 194,
		StaticAnchor = 195,
		QuasadexKeyDistributionServiceSpecifier = 196,
		ClusterManifest = 197,
		GroupManifest = 198,
		GroupMemberCertificate = 199,
		EncodedPublication = 200,
		MemberRole = 201,
		AccountBlock = 202,
		AccountManifest = 203,
		AccountAllowBailment = 204,
		PresentationDefaultPageStereoType = 205,
		PresentationScriptStereoType = 206,
		PresentationStyleStereoType = 207,
		SurServiceSpecifier = 208,
		SuaServiceSpecifier = 209,
		OpenAuthenticationServiceSpecifier = 210,
		PairingManifest = 211,
		PublicationAttribute = 212,
		RemoteKeyStoreTransactCommand = 213,
		/// <summary>
		/// TestSuccessful (289) and TestFailed (290) are adjacent, but TestNotApplicable is 310, so
		/// checks on test outcomes compare members, not a numeric span.
		/// </summary>
		RemoteKeyStoreTransactResult = 214,
		SurContingentJoinCommand = 215,
		CubeNetworkEndPointDescriptor = 216,
		AccessControlSpecifier = 217,
		AccessControlEntry = 218,
		ConnectAccess = 219,
		OwnerAccess = 220,
		SurSubmissionCommand = 221,
		CubeSurConsensusReportContentType = 222,
		SuaContingentServiceCollection = 223,
		SuaContingentServiceDescriptor = 224,
		RemoteKeyStoreReference = 225,
		RemoteKeyStoreOpenCommand = 226,
		RemoteKeyStoreCloseCommand = 227,
		SecurityRemotingProtocolContentType = 228,
		LogItemBody = 229,
		CubeSurRetentionReportContentType = 230,
		AuthorityCertificateInformation = 231,
		SuaContingentInfoCollection = 232,
		SuaContingentInfo = 233,
		InternetDomainSpecifier = 234,
		AnyDomainSpecifier = 235,
		AccountingSchemePublicationStereoType = 236,
		SuaStatusCommand = 237,
		SuaContingentSubscriberStatus = 238,
		MailRecipientElement = 239,
		MailSenderElement = 240,
		MailCcElement = 241,
		RoutedMailRecipientSpecifier = 242,
		CubeMailRelayMethodStereoType = 243,
		InternetMailRelayMethodStereoType = 244,
		MailRelaySettingsElement = 245,
		DoubleNumber = 246,
		SmtpExchangerServiceSpecifier = 247,
		SmtpRelayServiceSpecifier = 248,
		Pop3ServiceSpecifier = 249,
		ImapServiceSpecifier = 250,
		CredentialDescriptor = 251,
		CredentialContentElement = 252,
		ServiceCredentialInformation = 253,
		PersonaCommonNameInformation = 254,
		CubeNodeStatusReport = 255,
		CubeRemoteStatus = 256,
		CubeNodeIncidentCode = 257,
		GeneralDelegationIntent = 258,
		ConversationHeader = 259,
		ConversationItemChange = 260,
		ConversationItemPublication = 261,
		ConversationParticipantStatus = 262,
		SuaStatusGeneralResult = 263,
		ApplicationContentElement = 264,
		MessageSenderRole = 265,
		MessageRecipientRole = 266,
		ConversationMessage = 267,
		NameTrustElement = 268,
		QualifiedNameIdentifier = 269,
		SupervisorAccess = 270,
		CubeContingentSettingsElement = 271,
		NameValueDictionarySyntax = 272,
		KeyValuePairSyntax = 273,
		DynamicTypeSetWrapper = 274,
		InvoiceTransferResponse = 275,
		ManifestCacheBinding = 276,
		ChatPublication = 277,
		ConversationAnnotation = 278,
		LogicalContentKeyElement = 279,
		ConversationPrivateState = 280,
		ConversationTermination = 281,
		ConversationInvitation = 282,
		CubeMailRecipientSpecifier = 283,
		SmtpMailRecipientSpecifier = 284,
		PublicationCommentElement = 285,
		HtmlContentSpecifier = 286,
		TestMethodResultItem = 287,
		TestResultCollection = 288,
		TestSuccessful = 289,
		TestFailed = 290,
		TestClassResultItem = 291,
		PackageBranchElement = 292,
		QuasadexFrontendServiceSpecifier = 293,
		CubePerformanceReport = 294,
		PerformanceStatusCollection = 295,
		PerformanceStatusItem = 296,
		VolumeUpdateRecord = 297,
		VolumeUpdateRange = 298,
		FragmentedStreamLocator = 299,
		AllAccess = 300,
		GeneralPackageStereoType = 301,
		DorleriaCompressedChangeSetContentType = 302,
		TestCapturePublicationItem = 303,
		AccountingTransferMessage = 304,
		AccountingAmount = 305,
		ServiceRoutingPublication = 306,
		ServicePackageStereoType = 307,
		SurInstanceManifest = 308,
		CubeClusterNodeTicket = 309,
		TestNotApplicable = 310,
		DorleriaChangeSetContentType = 311,
		CfslSourceCodeContentType = 312,
		KeywordIndexContentType = 313,
		CubeClusterNodeServiceSpecifier = 314,
		CommandRoutingServiceSpecifier = 315,
		PublicationTimestampElement = 316,
		SuaInquiryCommand = 317,
		ContingentManifestSigning = 318,
		CubeNodeQuotaStatus = 319,
		AccountingServiceStatusRequest = 320,
		AccountingServiceStatusResponse = 321,
		MinterServiceSpecifier = 322,
		ValidatorServiceSpecifier = 323,
		ExecutionTargetTerminatesReason = 324,
		SessionDisconnectReason = 325,
		SuaInquiryKeysCollection = 326,
		SurSubmissionResult = 327,
		SuaInquiryValuationKey = 328,
		SuaInquiryPolicyKey = 329,
		SurContingentAuthorityResult = 330,
		SuaSubscribeCommand = 331,
		SuaSubscriberPolicySummary = 332,
		SuaSubscriberPolicyRecord = 333,
		SuaSubscriberGeneralStatus = 334,
		SuaSubscriberPolicyResult = 335,
		SurNodeContingentParameters = 336,
		/// <summary>
		/// Enum.Parse and ToString work by member name, so renaming a member such as
		/// SurContingentDisposition changes its text form while 337 stays the same; a number with
		/// no member prints as bare digits.
		/// </summary>
		SurContingentDisposition = 337,

		/// <summary>
		/// Int32Array is 338, well apart from ByteArray (7) and ObjectArray (11).
		/// </summary>
		Int32Array = 338,

		Decimal = 339,
		IndicationMessage = 340,
		ServiceInvokeRequest = 341,
		ServiceInvokeResponse = 342,
		PersonaDescriptionInformation = 343,

		PublicKeyCertificateInformation = 344,
		ConversationJournalEntryData = 345,
		ConversationJournalItemData = 346,
		ConversationJournalBindingData = 347,
		ConversationModeratorRole = 348,
		ConversationParticipantRole = 349,
		ConversationReaderRole = 350,
		/// <summary>
		/// PublicationStateElement holds the highest value, 351. Casting an int to this enum
		/// accepts any Int32, so Enum.IsDefined is needed to reject numbers above 351 or below -1.
		/// </summary>
		PublicationStateElement = 351
	}
}
