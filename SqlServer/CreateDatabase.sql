-- 新数据库的结构与初始数据. DatabaseManager.CreateNewDatabase 在新库中执行, 以 GO 行分批.
-- 系统表以 Base_ 开头. 各部分的表写在各自的段落中.

-- ==== 系统参数与注册 ====
CREATE TABLE Base_SysPara (
    Name nvarchar(100) NOT NULL PRIMARY KEY,
    Value nvarchar(2000) NULL,
    Memo nvarchar(500) NULL
)
GO
CREATE TABLE Base_Register (
    ID int NOT NULL PRIMARY KEY,
    CompanyName nvarchar(200) NULL,
    SerialNo nvarchar(200) NULL,
    RegisterCode nvarchar(500) NULL,
    UserQty int NULL,
    RegisterDate datetime NULL
)
GO
INSERT INTO Base_SysPara (Name, Value, Memo) VALUES ('ApproveMustNotEqualsCreator', '否', '审核人不能是制单人')
GO
INSERT INTO Base_SysPara (Name, Value, Memo) VALUES ('CancelMustEqualsApprover', '否', '取消审核必须是审核人')
GO
INSERT INTO Base_SysPara (Name, Value, Memo) VALUES ('UpdateMustEqualsCreator', '否', '修改必须是制单人')
GO

-- ==== 组织与用户 ====
CREATE TABLE base_org (
    id nvarchar(50) NOT NULL PRIMARY KEY,
    orgname nvarchar(100) NOT NULL,
    orgid nvarchar(50) NOT NULL
)
GO
INSERT INTO base_org (id, orgname, orgid) VALUES ('001', '总部', '001')
GO
CREATE TABLE Base_User (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    Password nvarchar(200) NULL,
    RealName nvarchar(50) NULL,
    ORG nvarchar(50) NULL,
    Mobile nvarchar(50) NULL,
    Email nvarchar(100) NULL,
    WeixinUserID nvarchar(100) NULL,
    IsManager bit NOT NULL DEFAULT 0,
    PwdCount int NOT NULL DEFAULT 0,
    LastLoginDate datetime NULL,
    LastPCIP nvarchar(50) NULL,
    NoteBook nvarchar(4000) NULL
)
GO
CREATE TABLE Base_Role (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    RoleName nvarchar(50) NOT NULL,
    RoleNo nvarchar(50) NULL
)
GO
CREATE TABLE Base_UserRole (
    UserID nvarchar(50) NOT NULL,
    RoleID nvarchar(50) NOT NULL,
    PRIMARY KEY (UserID, RoleID)
)
GO

-- ==== 数据实体与数据列 ====
CREATE TABLE Base_DataEntity (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    ParentID nvarchar(50) NOT NULL,
    Name nvarchar(100) NOT NULL,
    Code nvarchar(100) NULL,
    EntityClass nvarchar(20) NOT NULL
)
GO
CREATE TABLE Base_DataColumn (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    DataEntityID nvarchar(50) NOT NULL,
    Name nvarchar(100) NOT NULL,
    Code nvarchar(100) NOT NULL,
    DataType nvarchar(20) NOT NULL,
    MaxLength int NOT NULL DEFAULT 0,
    MaxValue float NOT NULL DEFAULT 0,
    MinValue float NOT NULL DEFAULT 0,
    AllowNull bit NOT NULL DEFAULT 1,
    AutoIncrease bit NOT NULL DEFAULT 0,
    IsUnique bit NOT NULL DEFAULT 0,
    OnlyDigit bit NOT NULL DEFAULT 0,
    SysColumn bit NOT NULL DEFAULT 0,
    DateFormat nvarchar(50) NULL,
    Formula nvarchar(2000) NULL,
    RegexExp nvarchar(500) NULL,
    RegexDesc nvarchar(500) NULL,
    RsEntity nvarchar(50) NULL,
    RsColumn nvarchar(50) NULL,
    RsDisplayColumn nvarchar(50) NULL,
    RsDisplayType nvarchar(20) NULL,
    RsMultiSelect bit NOT NULL DEFAULT 0,
    RSFilter nvarchar(2000) NULL
)
GO
-- 编码规则: 依 OrderNo 拼接各段; RuleType 为 Text(固定文字 RuleValue), Date(日期, 格式 RuleValue),
-- Column(同一数据实体中名称为 RuleValue 的列的值), Serial(流水号, 位数 RuleValue).
CREATE TABLE Base_DataColumnCodeRule (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    DataColumnID nvarchar(50) NOT NULL,
    OrderNo int NOT NULL DEFAULT 0,
    RuleType nvarchar(20) NOT NULL,
    RuleValue nvarchar(200) NULL
)
GO

-- ==== 业务实体, 业务数据, 业务列 ====
CREATE TABLE Base_BizEntity (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    ParentID nvarchar(50) NOT NULL,
    Name nvarchar(100) NOT NULL,
    EntityClass nvarchar(20) NOT NULL,
    Filter nvarchar(2000) NULL,
    GraphSet ntext NULL,
    Templete image NULL
)
GO
CREATE TABLE Base_BizData (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    DataEntityID nvarchar(50) NOT NULL,
    Name nvarchar(100) NULL,
    IsPrimary bit NOT NULL DEFAULT 0,
    OrderNo int NOT NULL DEFAULT 0,
    OrderBy nvarchar(500) NULL
)
GO
CREATE TABLE Base_BizColumn (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    BizDataID nvarchar(50) NOT NULL,
    DataColumnID nvarchar(50) NOT NULL,
    InCard bit NOT NULL DEFAULT 1,
    InList bit NOT NULL DEFAULT 1,
    PageGroup nvarchar(50) NULL,
    OrderNo int NOT NULL DEFAULT 0,
    DefaultValue nvarchar(500) NULL,
    IsNavigate bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_BizColumnCustom (
    UserID nvarchar(50) NOT NULL,
    BizColumnID nvarchar(50) NOT NULL,
    BizEntityID nvarchar(50) NOT NULL,
    InCard bit NOT NULL,
    InList bit NOT NULL,
    PageGroup nvarchar(50) NULL,
    OrderNo int NOT NULL,
    PRIMARY KEY (UserID, BizColumnID)
)
GO
CREATE TABLE Base_BizEntityUI (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    BizDataID nvarchar(50) NULL,
    ControlID nvarchar(100) NOT NULL,
    ControlType nvarchar(200) NULL,
    ParentControlID nvarchar(100) NULL,
    Visible bit NOT NULL DEFAULT 1,
    Property image NULL
)
GO
CREATE TABLE Base_BizEntityCustom (
    BizEntityID nvarchar(50) NOT NULL,
    PropertyName nvarchar(100) NOT NULL,
    PropertyValue ntext NULL,
    PRIMARY KEY (BizEntityID, PropertyName)
)
GO
CREATE TABLE Base_PrintTemplate (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    Name nvarchar(100) NOT NULL,
    Template image NULL
)
GO
CREATE TABLE Base_PersonalFilter (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NOT NULL,
    Name nvarchar(100) NULL,
    Filter nvarchar(2000) NULL,
    IsCurrent bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_ColumnEvent (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    DataColumnID nvarchar(50) NOT NULL,
    Script nvarchar(2000) NULL
)
GO

-- ==== 系统实体的初始数据 ====
INSERT INTO Base_DataEntity (ID, ParentID, Name, Code, EntityClass) VALUES ('000010', '', '数据实体', 'Base_DataEntity', 'BusinessEntity')
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull, SysColumn) VALUES ('000010001', '000010', 'ID', 'ID', 'VarChar', 50, 0, 1)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull) VALUES ('000010002', '000010', '实体编码', 'Code', 'VarChar', 100, 1)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull) VALUES ('000010003', '000010', '实体名称', 'Name', 'VarChar', 100, 0)
GO
INSERT INTO Base_DataEntity (ID, ParentID, Name, Code, EntityClass) VALUES ('000011', '', '角色', 'Base_Role', 'BusinessEntity')
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull, SysColumn) VALUES ('000011001', '000011', 'ID', 'ID', 'VarChar', 50, 0, 1)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull) VALUES ('000011002', '000011', '角色名称', 'RoleName', 'VarChar', 50, 0)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull) VALUES ('000011003', '000011', '角色编号', 'RoleNo', 'VarChar', 50, 1)
GO
INSERT INTO Base_BizEntity (ID, ParentID, Name, EntityClass) VALUES ('000002', '', '角色', 'BusinessEntity')
GO
INSERT INTO Base_BizData (ID, BizEntityID, DataEntityID, Name, IsPrimary, OrderNo) VALUES ('000002001', '000002', '000011', '角色', 1, 0)
GO
INSERT INTO Base_BizColumn (ID, BizEntityID, BizDataID, DataColumnID, OrderNo) VALUES ('000002001001', '000002', '000002001', '000011002', 1)
GO
INSERT INTO Base_BizColumn (ID, BizEntityID, BizDataID, DataColumnID, OrderNo) VALUES ('000002001002', '000002', '000002001', '000011003', 2)
GO
CREATE TABLE Base_SMSReceive (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    SMSNumber nvarchar(50) NULL,
    Mobile nvarchar(50) NULL,
    ReceiveDate datetime NULL,
    Content nvarchar(1000) NULL
)
GO
INSERT INTO Base_DataEntity (ID, ParentID, Name, Code, EntityClass) VALUES ('000018', '', '短信接收', 'Base_SMSReceive', 'BusinessEntity')
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength, AllowNull, SysColumn) VALUES ('000018001', '000018', 'ID', 'ID', 'VarChar', 50, 0, 1)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength) VALUES ('000018002', '000018', '短信编号', 'SMSNumber', 'VarChar', 50)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength) VALUES ('000018003', '000018', '手机号码', 'Mobile', 'VarChar', 50)
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, DateFormat) VALUES ('000018004', '000018', '接收日期', 'ReceiveDate', 'DATE', 'yyyy-MM-dd HH:mm:ss')
GO
INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType, MaxLength) VALUES ('000018005', '000018', '短信内容', 'Content', 'VarChar', 1000)
GO

-- ==== 数据库管理 (DatabaseManager) ====

-- ==== 用户、角色与权限 (UserManager, RoleRightManager) ====
CREATE TABLE Base_SysFunction (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL
)
GO
INSERT INTO Base_SysFunction (ID, Name) VALUES ('001', '系统参数'), ('002', '数据库管理'), ('003', '用户管理'), ('004', '角色与权限'), ('005', '数据实体'), ('006', '业务实体'), ('007', '业务查询'), ('008', '触发器'), ('009', '日志'), ('010', '工作流'), ('011', '业务流'), ('012', '公文流')
GO
CREATE TABLE Base_RoleSysRight (
    RoleID nvarchar(50) NOT NULL,
    SysFunctionID nvarchar(50) NOT NULL,
    AllowRead bit NOT NULL DEFAULT 0,
    AllowWrite bit NOT NULL DEFAULT 0,
    PRIMARY KEY (RoleID, SysFunctionID)
)
GO
CREATE TABLE Base_RoleRight (
    RoleID nvarchar(50) NOT NULL,
    BizEntityID nvarchar(50) NOT NULL,
    AllowAdd bit NOT NULL DEFAULT 0,
    AllowEdit bit NOT NULL DEFAULT 0,
    AllowDelete bit NOT NULL DEFAULT 0,
    AllowRead bit NOT NULL DEFAULT 0,
    AllowOutput bit NOT NULL DEFAULT 0,
    OutputToExcel bit NOT NULL DEFAULT 0,
    ImportFromExcel bit NOT NULL DEFAULT 0,
    UpdateFromExcel bit NOT NULL DEFAULT 0,
    AllowApprove bit NOT NULL DEFAULT 0,
    UiDesign bit NOT NULL DEFAULT 0,
    OrgSecurity bit NOT NULL DEFAULT 0,
    RoleSecurity bit NOT NULL DEFAULT 0,
    UserSecurity bit NOT NULL DEFAULT 0,
    PRIMARY KEY (RoleID, BizEntityID)
)
GO
CREATE TABLE Base_RoleDataRight (
    RoleID nvarchar(50) NOT NULL,
    BizColumnID nvarchar(50) NOT NULL,
    AllowRead bit NOT NULL DEFAULT 1,
    AllowWrite bit NOT NULL DEFAULT 1,
    PRIMARY KEY (RoleID, BizColumnID)
)
GO
CREATE TABLE Base_RoleAccredit (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    UserID nvarchar(50) NOT NULL,
    AccreditUserID nvarchar(50) NOT NULL,
    StartDate datetime NOT NULL,
    EndDate datetime NULL
)
GO
INSERT INTO Base_Role (ID, RoleName, RoleNo) VALUES ('000001', '系统管理员', '001')
GO
INSERT INTO Base_RoleSysRight (RoleID, SysFunctionID, AllowRead, AllowWrite) SELECT '000001', ID, 1, 1 FROM Base_SysFunction
GO

-- ==== 记录: 附件、关注、修改标记、单据编号 (BizInstance) ====
-- 单据编号的流水号, Name 为 列ID|前缀|期间
CREATE TABLE Base_DocSerial (
    Name nvarchar(300) NOT NULL PRIMARY KEY,
    Serial int NOT NULL
)
GO
-- 业务规则: Expression 为用逻辑名 [实体名].[列名] 写的条件, 不成立时提示 Message
CREATE TABLE Base_BizRule (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizDataID nvarchar(50) NOT NULL,
    Expression nvarchar(2000) NOT NULL,
    Message nvarchar(500) NOT NULL,
    OrderNo int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_Attach (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    KeyValue nvarchar(50) NOT NULL,
    DataColumnID nvarchar(50) NOT NULL DEFAULT '',
    AttachName nvarchar(200) NULL,
    FileName nvarchar(200) NULL,
    AttachType nvarchar(20) NULL,
    Locked bit NOT NULL DEFAULT 0,
    AccessPath nvarchar(500) NULL,
    Content image NULL,
    CreateBy nvarchar(50) NULL,
    CreateOn datetime NULL
)
GO
CREATE TABLE Base_Focus (
    BizEntityID nvarchar(50) NOT NULL,
    KeyValue nvarchar(50) NOT NULL,
    UserName nvarchar(50) NOT NULL,
    FocusOn datetime NULL,
    PRIMARY KEY (BizEntityID, KeyValue, UserName)
)
GO

-- ==== 业务查询与查询方案 (BizQueryManager, QuerySolutionManager) ====
CREATE TABLE Base_BizQueryColumn (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    DataColumnID nvarchar(50) NOT NULL,
    Name nvarchar(100) NULL,
    Aggregate nvarchar(20) NULL,
    OrderNo int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_BizQueryDataRelation (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    FromDataEntityID nvarchar(50) NOT NULL,
    ToDataEntityID nvarchar(50) NOT NULL,
    JoinType nvarchar(20) NULL,
    OrderNo int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_BizQueryColumnRelation (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizQueryDataRelationID nvarchar(50) NOT NULL,
    FromColumnID nvarchar(50) NOT NULL,
    ToColumnID nvarchar(50) NOT NULL
)
GO
CREATE TABLE Base_BizQueryPara (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    DataColumnID nvarchar(50) NOT NULL,
    Name nvarchar(100) NULL,
    ParaClass nvarchar(20) NOT NULL DEFAULT '=',
    OrderNo int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_QuerySolution (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    BizEntityID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NULL,
    IsPublic bit NOT NULL DEFAULT 0,
    Condition nvarchar(4000) NULL
)
GO
CREATE TABLE Base_QuerySolutionDefault (
    BizEntityID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NOT NULL,
    QuerySolutionID nvarchar(50) NOT NULL,
    PRIMARY KEY (BizEntityID, UserID)
)
GO

-- ==== 触发器、参照单据与扩展组件 (TriggerManager, RefDocManager, ExtendComponentManager) ====
CREATE TABLE Base_Trigger (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NOT NULL,
    Name nvarchar(100) NULL,
    TriggerTiming nvarchar(50) NOT NULL,
    TriggerSql nvarchar(4000) NOT NULL,
    OrderNo int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_RefDoc (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    FromBizEntityID nvarchar(50) NOT NULL,
    ToBizEntityID nvarchar(50) NOT NULL
)
GO
CREATE TABLE Base_RefDocLog (
    RefDocID nvarchar(50) NOT NULL,
    FromID nvarchar(50) NOT NULL,
    ToID nvarchar(50) NOT NULL
)
GO
CREATE TABLE Base_ExtendComponent (
    BizEntityID nvarchar(50) NOT NULL PRIMARY KEY,
    AssemblyName nvarchar(200) NULL,
    ClassName nvarchar(200) NULL
)
GO

-- ==== 日志、提醒与公告 (LogManager, AlertManager, AnnounceManager) ====
CREATE TABLE Base_Log (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    UserName nvarchar(50) NULL,
    LogDate datetime NOT NULL,
    ModuleName nvarchar(100) NULL,
    OperateType nvarchar(50) NULL,
    Remark nvarchar(2000) NULL,
    IP nvarchar(50) NULL
)
GO
CREATE TABLE Base_UpdateMark (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    BizEntityID nvarchar(50) NULL,
    KeyValue nvarchar(50) NULL,
    UserName nvarchar(50) NULL,
    MarkDate datetime NOT NULL,
    Remark nvarchar(2000) NULL
)
GO
CREATE TABLE Base_Alert (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    BizEntityID nvarchar(50) NOT NULL,
    Condition nvarchar(2000) NULL,
    UserID nvarchar(50) NULL,
    OrderNo int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Base_Announce (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Title nvarchar(200) NOT NULL,
    Content nvarchar(4000) NULL,
    Publisher nvarchar(50) NULL,
    PublishDate datetime NOT NULL
)
GO

-- ==== 短信与用户消息 (MessageSendManager, UserMessageManager) ====
CREATE TABLE Base_MessageSend (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    MessageType nvarchar(20) NOT NULL,
    UserName nvarchar(50) NULL,
    Mobile nvarchar(100) NULL,
    Content nvarchar(2000) NULL,
    CreateDate datetime NOT NULL,
    SendDate datetime NULL,
    State int NOT NULL DEFAULT 0,
    ErrorInfo nvarchar(2000) NULL
)
GO
CREATE TABLE Base_UserMessage (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    UserID nvarchar(50) NULL,
    Content nvarchar(2000) NULL,
    BizEntityID nvarchar(50) NULL,
    KeyValue nvarchar(50) NULL,
    Sender nvarchar(50) NULL,
    SendDate datetime NOT NULL,
    IsRead bit NOT NULL DEFAULT 0,
    ReadDate datetime NULL
)
GO
CREATE TABLE Base_UserMessageSet (
    UserID nvarchar(50) NOT NULL,
    MessageCode nvarchar(50) NOT NULL,
    ByMail bit NOT NULL DEFAULT 0,
    BySMS bit NOT NULL DEFAULT 0,
    ByWeixin bit NOT NULL DEFAULT 0,
    PRIMARY KEY (UserID, MessageCode)
)
GO
CREATE TABLE Base_MessageServerPara (
    MailServer nvarchar(100) NULL,
    MailPort int NOT NULL DEFAULT 25,
    MailUser nvarchar(100) NULL,
    MailPassword nvarchar(100) NULL,
    MailFrom nvarchar(100) NULL,
    MailSSL bit NOT NULL DEFAULT 0,
    WeixinUrl nvarchar(200) NULL,
    WeixinCorpID nvarchar(100) NULL,
    WeixinSecret nvarchar(200) NULL,
    WeixinAgentID int NOT NULL DEFAULT 0
)
GO

-- ==== 工作流 (WorkflowManager, WorkflowActionManager, WorkflowRightManager, WorkflowInstanceManager) ====
CREATE TABLE Base_Workflow (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    BizEntityID nvarchar(50) NULL,
    Xoml ntext NULL
)
GO
CREATE TABLE Base_WorkflowAction (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkflowID nvarchar(50) NOT NULL,
    Name nvarchar(100) NOT NULL,
    OrderNo int NOT NULL DEFAULT 0,
    Users nvarchar(2000) NULL,
    Roles nvarchar(2000) NULL,
    NextAction nvarchar(100) NULL,
    ReturnAction nvarchar(100) NULL
)
GO
CREATE TABLE Base_WorkflowRight (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkflowID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NULL,
    RoleID nvarchar(50) NULL,
    RightLevel int NOT NULL DEFAULT 1
)
GO
CREATE TABLE Base_WorkflowInstance (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkflowID nvarchar(50) NOT NULL,
    BizEntityID nvarchar(50) NOT NULL,
    KeyValue nvarchar(50) NOT NULL,
    State nvarchar(20) NOT NULL,
    CommitUser nvarchar(50) NULL,
    CommitDate datetime NOT NULL,
    Message nvarchar(2000) NULL
)
GO
CREATE TABLE Base_WorkflowInstanceDetail (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkflowInstanceID nvarchar(50) NOT NULL,
    ActionID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NOT NULL,
    WorkflowActionState nvarchar(20) NOT NULL,
    Result nvarchar(2000) NULL,
    CreateDate datetime NOT NULL,
    ProcessDate datetime NULL
)
GO
CREATE TABLE Base_WorkflowHurryInfo (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkflowInstanceID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NULL,
    Content nvarchar(2000) NULL,
    SendDate datetime NOT NULL
)
GO
CREATE TABLE Base_WorkflowMessage (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkflowInstanceID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NULL,
    Content nvarchar(2000) NULL,
    SendDate datetime NOT NULL
)
GO
CREATE TABLE Base_WorkflowPhrase (
    UserID nvarchar(50) NOT NULL,
    Phrase nvarchar(500) NOT NULL
)
GO

-- ==== 业务流 (BizflowManager, BizflowActionManager, BizflowRightManager, BizflowInstanceManager) ====
CREATE TABLE Base_Bizflow (ID nvarchar(50) PRIMARY KEY, Name nvarchar(100), Xoml ntext)
GO
CREATE TABLE Base_BizflowAction (
    ID nvarchar(50) PRIMARY KEY, BizflowID nvarchar(50), Name nvarchar(100), OrderNo int, BizEntityID nvarchar(50),
    NextAction nvarchar(100), Users nvarchar(2000), Roles nvarchar(2000), CompleteCondition nvarchar(2000), AutoComplete bit
)
GO
CREATE TABLE Base_BizflowRight (ID nvarchar(50) PRIMARY KEY, BizflowID nvarchar(50), UserID nvarchar(50), RoleID nvarchar(50), RightLevel int)
GO
CREATE TABLE Base_BizflowInstance (
    ID nvarchar(50) PRIMARY KEY, BizflowID nvarchar(50), BizEntityID nvarchar(50), KeyValue nvarchar(50),
    State nvarchar(20), Result nvarchar(2000), Message nvarchar(500), CommitUser nvarchar(50), CommitDate datetime
)
GO
CREATE TABLE Base_BizflowInstanceDetail (
    ID nvarchar(50) PRIMARY KEY, BizflowInstanceID nvarchar(50), ActionID nvarchar(50), BizEntityID nvarchar(50), KeyValue nvarchar(50),
    UserID nvarchar(50), BizflowActionState nvarchar(20), Result nvarchar(2000), ProcessingStatus nvarchar(50), Seq int,
    CreateDate datetime, ProcessDate datetime
)
GO
CREATE TABLE Base_BizflowHurryInfo (ID nvarchar(50) PRIMARY KEY, BizflowInstanceID nvarchar(50), UserID nvarchar(50), Content nvarchar(2000), SendDate datetime)
GO
CREATE TABLE Base_BizflowMessage (ID nvarchar(50) PRIMARY KEY, BizflowInstanceID nvarchar(50), UserID nvarchar(50), Content nvarchar(2000), SendDate datetime)
GO

-- ==== 公文流 (OfficeflowManager, OfficeflowActionManager, OfficeflowInstanceManager) ====
CREATE TABLE Base_Officeflow (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    Title nvarchar(200) NOT NULL,
    Content ntext NULL,
    BizEntityID nvarchar(50) NULL,
    KeyValue nvarchar(50) NULL,
    Xoml ntext NULL,
    State nvarchar(20) NOT NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NOT NULL,
    CommitDate datetime NULL
)
GO
CREATE TABLE Base_OfficeflowAction (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    OfficeflowID nvarchar(50) NOT NULL,
    Name nvarchar(100) NOT NULL,
    OrderNo int NOT NULL DEFAULT 0,
    Users nvarchar(2000) NULL,
    Roles nvarchar(2000) NULL
)
GO
CREATE TABLE Base_OfficeflowInstanceDetail (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    OfficeflowID nvarchar(50) NOT NULL,
    ActionID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NOT NULL,
    State nvarchar(20) NOT NULL,
    Result nvarchar(2000) NULL,
    SignOrder int NOT NULL DEFAULT 0,
    CreateDate datetime NOT NULL,
    ProcessDate datetime NULL
)
GO
CREATE TABLE Base_OfficeflowAttach (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    OfficeflowID nvarchar(50) NOT NULL,
    FileName nvarchar(200) NOT NULL,
    Content image NULL,
    CreateDate datetime NOT NULL
)
GO
CREATE TABLE Base_OfficeflowHurryInfo (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    OfficeflowID nvarchar(50) NOT NULL,
    UserID nvarchar(50) NULL,
    Content nvarchar(2000) NULL,
    SendDate datetime NOT NULL
)
GO
