create table Location (CityID varchar(10) primary key, Province varchar(20), City varchar(20));
create table Category (CategoryID int primary key, CategoryDesc varchar(20));
create table Project (ProjectID serial primary key, ProjectName varchar(100), CityCode varchar(10), CategoryID int, UserID int, CreationCode varchar(20),
  Editor varchar(50), Description text, DetailDesc text, VideoCode text, ADContent text, ADPhoto varchar(200), BackEmail text, CancelEmail text);
create table ProjectReward (RewardID serial primary key, ProjectID int, Amount numeric(10,2), Description text, Quantity int);
create table ProjectBack (RewardID int, UserID int);
create table ProjectFAQ (ProjectID int, Sequnce int, QuestionTitle varchar(200), Answer text, LastUpdate timestamp, primary key (ProjectID, Sequnce));
create table ProjectADPhoto (ProjectID int, Addr varchar(200));
create table PageMaintenance (Code varchar(50) primary key, Content text);

insert into Location values ('440300', '广东', '深圳'), ('110100', '北京', '北京');
insert into Category values (1, '科技'), (2, '音乐');
insert into Project (ProjectName, CityCode, CategoryID, UserID, CreationCode, Editor, Description, BackEmail) values
  ('星空投影灯', '440300', 1, 7, 'P1001', '李明', '一盏投影灯', '谢谢支持'), ('校园民谣', '110100', 2, 8, 'P1002', '王芳', '原创民谣', '');
insert into ProjectReward (ProjectID, Amount, Description, Quantity) values (1, 10, '明信片', 100), (1, 99, '投影灯一盏', 50), (2, 30, '专辑', 200);
insert into ProjectBack values (2, 8), (2, 9);
insert into ProjectFAQ values (1, 1, '何时发货?', '三月', now()), (1, 2, '包邮吗?', '包邮', now());
insert into ProjectADPhoto values (1, 'ProjectPics/ad1.jpg');
insert into PageMaintenance values ('PROJECT_CREATE_EDIT_DESCRIPTION_FAQ', '写清楚项目的来由'), ('PROJECT_CREATE_EDIT_REWARD_FAQ', '回报要实在'),
  ('PROJECT_CREATE_EDIT_EMAIL_FAQ', '邮件发给支持者'), ('PROJECT_CREATE_EDIT_FAQ_FAQ', '回答常见问题'), ('PROJECT_CREATE_EDIT_AD_FAQ', '广告语要短');
